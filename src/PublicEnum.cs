/// <summary>
/// Two rotation modes, Uniform and Length, numbered 0 and 1.
/// </summary>
public enum RotEnum
{
    Uniform,
    Length,
}
//地图类型
public enum RotateType
{
    type0,
    type1,
    type2,
    type3,
    type4,
    type5,
    type6,
    type7,
    type8,
    type9,
    type10,
    type11,
    type12,
    type13,
    type14,
}

//界面类型
public enum UITYPE
{
    View,
    Window,
}
