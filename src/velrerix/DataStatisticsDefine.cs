/// <summary>
/// 广告类型
/// </summary>
public enum AdsType
{
    /// <summary>
    /// Cast to int and sent to the native side, so these numeric values must stay fixed.
    /// </summary>
    Inter = 0,
    Video = 1,
    Reward = 2,
}

/// <summary>
/// 数据回调
/// </summary>
public delegate void DataDelegate<T1, T2>(bool success, string value);

/// <summary>
/// 界面事件类型
/// </summary>
public enum DataStatisticsType
{
    /// <summary>
    /// Sent to the native side as the numeric value in text, for example QuitGame is sent as "1".
    /// </summary>
    StartGame = 0,
    QuitGame = 1,
    Back = 2,
    Return = 3,
    Level = 4,
}

/// <summary>
/// 广告展示结果
/// </summary>
public enum DisplayEnum
{
    NotNet = 0,
    NoFill = 1,
    NotShow = 2,
    Success = 3,
}

/// <summary>
/// 广告观看状态
/// </summary>
public enum WatchState
{
    Hidden = 0,
    Close = 1,
    Click = 2,
    Start = 3,
    End = 4,
}
