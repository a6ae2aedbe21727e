using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace StartExample
{
    /// <summary>
    /// Does Unity's part in starting the game: loads the first scene's objects (the Canvas the
    /// stages go under, and the root object with its GoogleAnalyticsV3 and MainControl, their
    /// fields set as the scene holds them), wakes them, and runs frames for a few seconds.
    /// MainControl's Awake initialises every manager; what the game logs is written to the
    /// console. The argument is the number of seconds to run (3 if none is given).
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;

            // StageManager finds the stages' root by its name.
            new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));

            // A scene's objects get their fields before any of them wakes: the root stays
            // inactive while they are set.
            GameObject root = new GameObject("MainControl");
            root.SetActive(false);

            GoogleAnalyticsV3 analytics = root.AddComponent<GoogleAnalyticsV3>();
            MainControl main = root.AddComponent<MainControl>();
            main.GoogleAnalytics = analytics;
            main.FPS = child(root, "FPS");
            main.LoadPage = child(root, "LoadPage").AddComponent<CanvasGroup>();
            main.LoadBall = child(main.LoadPage.gameObject, "LoadBall");
            main.LoadProgress = child(main.LoadPage.gameObject, "LoadProgress").AddComponent<Text>();
            main.FPS.SetActive(false);
            main.LoadPage.gameObject.SetActive(false);

            root.SetActive(true);
            Console.WriteLine("MainControl is awake and has initialised the managers: {0}", MainControl.Instance == main);

            FrameLoop.Run(seconds);
            Console.WriteLine("Ran {0} frames.", Time.frameCount);
        }

        static GameObject child(GameObject parent, string name)
        {
            GameObject obj = new GameObject(name);
            obj.transform.SetParent(parent.transform, false);
            return obj;
        }
    }
}
