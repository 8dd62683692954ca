// The game's start: registers the SDK's native side, builds the scene, runs the first frame and
// hands over to the console host.
using System;
using System.Text;
using UnityEngine;

public static class Program
{
    static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").SetStatic("currentActivity", new VelrerixAndroid.UnityPlayerActivity());
        GameScene.Build();
        Host.RunFrame();
        Host.RunConsole(Console.In, Console.Out);
    }
}
