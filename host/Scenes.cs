using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    // The scenes the game loads by name, as the Unity editor would have saved them: root objects, their components
    // and the inspector values the scripts expect.
    // Everything the repository has no art or prefab for is a blank placeholder (see stubs/UnityEngine).
    public partial class GameHost
    {
        static readonly Assembly game = typeof(ClubController).Assembly;

        void BuildScene(string name)
        {
            List<GameObject> active = name == "Main" ? BuildMain() : BuildStart();
            foreach (GameObject root in active)
            {
                root.SetActive(true);
            }
        }

        List<GameObject> BuildStart()
        {
            GameObject controller = Node("Controller", null, typeof(UIController), typeof(AudioSource));
            GameObject camera = MainCamera();
            GameObject canvas = Node("Canvas", null, typeof(Canvas), typeof(CanvasScaler));
            GameObject permanent = PermanentCanvas();
            GameObject eventSystem = Node("EventSystem", null, typeof(EventSystem));
            GameObject weGame = Node("WeGameSdk", null, typeof(RailHelper));
            GameObject steam = Node("SteamSdk", null, typeof(SteamManager), typeof(SteamHelper), game.GetType("SteamStatsAndAchievements"));
            GameObject tapTap = Node("TapTapSdk", null, typeof(TapTapSdk));
            GameObject analytics = Node("GameAnalyticsSdk", null, typeof(GameAnalyticsHelper));
            SetUIController(controller.GetComponent<UIController>(), camera, canvas);

            UI_Start ui_Start = Node("UI_Start", canvas.transform, typeof(UI_Start), typeof(VersionManage), typeof(AudioSource)).GetComponent<UI_Start>();
            Animator pcStart = Node("UI_PC_Start", canvas.transform, typeof(Animator)).GetComponent<Animator>();
            Animator steam1 = Node("Steam1", pcStart.transform, typeof(Animator)).GetComponent<Animator>();
            steam1.transform.Find("Archive").gameObject.SetActive(false);
            pcStart.gameObject.SetActive(false);
            GameObject storyObject = Node("story", canvas.transform, typeof(story), typeof(Animator));
            storyObject.SetActive(false);

            ui_Start.WeGameSdk = weGame;
            ui_Start.SteamSdk = steam;
            ui_Start.TapTapSdk = tapTap;
            ui_Start.GameAnalyticsSdk = analytics;
            ui_Start.UI_PC_StartAnimator = pcStart;
            ui_Start.storyGameObject = storyObject;
            ui_Start.UI_TeamLogo = Prefab("Prefabs/UI/UI_TeamLogo", typeof(UI_TeamLogo));
            ui_Start.selectDifficultyList = new GameObject[] { Node("difficulty0", null), Node("difficulty1", null) };
            Placeholder.Wire(ui_Start);
            foreach (GameObject difficulty in ui_Start.selectDifficultyList)
            {
                difficulty.transform.SetParent(ui_Start.start3.transform, false);
                difficulty.SetActive(true);
            }
            ui_Start.start2.SetActive(false);
            ui_Start.start3.SetActive(false);
            ui_Start.skipObject.SetActive(false);
            ui_Start.gameDifficultyTips.SetActive(false);
            ui_Start.archiveList = new list_archive[3];
            for (int i = 0; i < 3; i++)
            {
                list_archive slot = ui_Start.archiveList[i] = Node("archive" + (i + 1), ui_Start.start2.transform, typeof(list_archive), typeof(Animator)).GetComponent<list_archive>();
                Placeholder.Wire(slot);
                slot.hasRepairArchiveTipsGO.SetActive(false);
                slot.recoveryButton.SetActive(false);
                // A saved slot's texts and expert badge show inside oldObj, which initWithData hides for an empty slot.
                Nest("oldObj", slot.teamNameText, slot.saveTime1Text, slot.saveTime2Text, slot.matchText, slot.dayText, slot.expertTitle.transform, slot.expertBG.transform);
            }

            UI_StartPC pc = Node("UI_StartPC", pcStart.transform, typeof(UI_StartPC)).GetComponent<UI_StartPC>();
            pc.ui_Start = ui_Start;
            pc.UI_PC_StartAnimator = pcStart;
            pc.listAnimator = steam1;
            string[] options = { "Start", "Options", "Achievements", "Credits", "Quit" };
            pc.optionTextList = new Text[options.Length];
            for (int i = 0; i < options.Length; i++)
            {
                pc.optionTextList[i] = Node((i + 1).ToString(), steam1.transform, typeof(Text)).GetComponent<Text>();
                pc.optionTextList[i].text = options[i];
            }
            Placeholder.Wire(pc);
            // The achievement row template (initAchievementData copies it beside itself) is in the achievements panel.
            Nest(pc.ArchivePrefab.transform, "achievementSubGO");
            pc.optionSubGO.SetActive(false);
            pc.achievementSubGO.SetActive(false);
            pc.ProducerSubGO.SetActive(false);
            pc.ArchiveSubGO.SetActive(false);
            pc.selectButtonAnimator.gameObject.SetActive(false);

            story theStory = storyObject.GetComponent<story>();
            theStory.ui_start = ui_Start;
            theStory.storyAnimator = storyObject.GetComponent<Animator>();
            theStory.teamLogo = Node("teamLogo", storyObject.transform, typeof(team_logo)).GetComponent<team_logo>();
            Placeholder.Wire(theStory);
            currentStory = theStory;

            return new List<GameObject> { controller, camera, canvas, permanent, eventSystem };
        }

        List<GameObject> BuildMain()
        {
            GameObject controller = Node("Controller", null, typeof(UIController), typeof(ClubController), typeof(TouchController), typeof(AudioSource));
            GameObject cameraPos = Node("CameraPos", null, typeof(Animator));
            GameObject camera = MainCamera();
            camera.transform.SetParent(cameraPos.transform, false);
            camera.SetActive(true);
            GameObject canvas = Node("Canvas", null, typeof(Canvas), typeof(CanvasScaler));
            GameObject permanent = PermanentCanvas();
            GameObject eventSystem = Node("EventSystem", null, typeof(EventSystem));

            UIController ui = controller.GetComponent<UIController>();
            SetUIController(ui, camera, canvas);
            ClubController club = controller.GetComponent<ClubController>();
            club.uiController = ui;
            club.touchController = controller.GetComponent<TouchController>();
            club.time = 8;
            club.houseLevel = 1;
            club.teamSeason = 8;
            club.maxStaffCount = 6;
            club.maxPlayerCount = 12;
            TouchController touch = controller.GetComponent<TouchController>();
            touch.uiController = ui;
            touch.clubController = club;

            return new List<GameObject> { cameraPos, canvas, permanent, eventSystem, controller };
        }

        static GameObject MainCamera()
        {
            GameObject camera = Node("Main Camera", null, typeof(Camera));
            camera.tag = "MainCamera";
            return camera;
        }

        // CanvasPermanent/UI_Loading/root: the loading screen that carries the game from one scene to the next.
        static GameObject PermanentCanvas()
        {
            GameObject permanent = Node("CanvasPermanent", null, typeof(Canvas), typeof(CanvasScaler));
            GameObject loading = Node("UI_Loading", permanent.transform, typeof(CanvasGroup));
            Node("root", loading.transform, typeof(Animator));
            loading.SetActive(false);
            return permanent;
        }

        // UIController's inspector: the camera, the canvas, and each screen's prefab, a placeholder carrying the
        // component of the screen's name.
        static void SetUIController(UIController ui, GameObject camera, GameObject canvas)
        {
            ui.MainCamera = camera.GetComponent<Camera>();
            ui.canvas = canvas.transform;
            ui.canvas3D = Node("canvas3D", null, typeof(Canvas)).transform;
            ui.canvas3D.gameObject.SetActive(true);
            ui.bubble = Node("bubble", canvas.transform).transform;
            ui.musicAudioSource = ui.GetComponent<AudioSource>();
            ui.Mask = Prefab("Prefabs/UI/Mask", typeof(Transition));
            ui.teamLogoPrefab = Prefab("Prefabs/UI/teamLogo", typeof(team_logo));
            foreach (FieldInfo field in typeof(UIController).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType == typeof(GameObject) && (field.Name.StartsWith("UI_") || field.Name == "LogoAnimation"))
                {
                    field.SetValue(ui, Prefab("Prefabs/UI/" + field.Name, game.GetType(field.Name)));
                }
            }
            ui.itemSprites = new Sprite[34]; // one icon per item id 1..34 (ResManage.getItemSprite)
            Placeholder.Wire(ui);
            ui.clickBlockMask.SetActive(false);
            ui.fingerObject.SetActive(false);
            ui.guideMaskObject.SetActive(false);
            ui.guideLastButtonObject.SetActive(false);
            ui.BlurMask.SetActive(false);
        }

        // A scene object: a blank of what the scene holds, carrying the given components. Roots are made
        // inactive so that nothing wakes before the scene's inspector values are set; the values the scene
        // doesn't set are wired to blanks (Placeholder.Wire) once the set ones are in.
        static GameObject Node(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.isPlaceholder = true;
            if (parent == null)
            {
                go.SetActive(false);
            }
            else
            {
                go.transform.SetParent(parent, false);
            }
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        // A prefab the repository lacks (see Prefabs.cs), carrying the given script.
        static GameObject Prefab(string path, Type component)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            if (component != null && typeof(Component).IsAssignableFrom(component))
            {
                prefab.GetComponent(component);
            }
            return prefab;
        }
    }
}
