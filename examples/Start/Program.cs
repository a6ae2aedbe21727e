using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace StartExample
{
    /// <summary>
    /// Does Unity's part in starting the game: loads the first scene, Login, (the Canvas the
    /// stages go under with the Login stage's LoginController, and the root object with its
    /// GoogleAnalyticsV3 and MainControl, their fields set as the scene holds them), wakes them,
    /// and runs frames for a few seconds. MainControl's Awake initialises every manager;
    /// LoginController's Start asks for the server settings; what the game logs is written to the
    /// console. The first argument is the most seconds to run (10 if none is given); the second
    /// is where the settings files are downloaded from, this machine if none is given.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
            Config.SettingsUrl = args.Length > 1 ? args[1] : "http://127.0.0.1:9/SBM/settings/";

            // The message window MessageManager loads from Resources, as Unity's Resources holds it.
            GameObject window = new GameObject("MessageYes");
            window.AddComponent<MessageYes>().Contect = child(window, "Text").AddComponent<Text>();
            Resources.Place("Message/Prefab/MessageYes", window);

            // The shared canvas LoginController makes a copy of, with the net mask.
            GameObject mainCanvas = new GameObject("MainCanvasPrefab");
            NetLoadMaskObj mask = mainCanvas.AddComponent<NetLoadMaskObj>();
            mask.AlphaMask = child(mainCanvas, "AlphaMask");
            mask.AlphaMask.AddComponent<Image>();
            mask.BallMask = child(mainCanvas, "BallMask");

            // StageManager finds the stages' root by its name. A scene's objects get their fields
            // before any of them wakes: the Canvas and the root stay inactive while they are set.
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            canvas.SetActive(false);
            LoginController login = child(canvas, "LoginController").AddComponent<LoginController>();
            login.MainCanvas = mainCanvas;
            login.VersionNumber = child(login.gameObject, "VersionNumber").AddComponent<Text>();
            login.EnterServerMenu = child(login.gameObject, "EnterServerMenu");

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
            canvas.SetActive(true);

            FrameLoop.Step();
            Console.WriteLine("The Login stage has started: version '{0}', ball mask shown while the server settings load: {1}",
                login.VersionNumber.text, NetLoadMaskObj.Instance.BallMask.activeSelf);

            FrameLoop.RunUntil(() => root.GetComponentInChildren<MessageYes>() != null, seconds);
            MessageYes message = root.GetComponentInChildren<MessageYes>();
            Console.WriteLine("Message shown: {0}", message == null ? "none" : message.Contect.text);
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
