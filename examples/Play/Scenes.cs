// The host's part: the scenes that the Unity editor would hold, built from the game's own components.
using System.Collections.Generic;
using System.Linq;
using MIVEFEN.Other.Info;
using MIVEFEN.Rater.Standard;
using UnityEngine;

/// <summary>
/// Scenes builds each scene's object tree in code and registers the builder with Host under the
/// scene's name. It also wires the components' fields that the scenes need.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These layer numbers are turned into bit masks in Game: (1 &lt;&lt; 8) | (1 &lt;&lt; 9) = 768
    /// is the cue's ball-and-wall mask.
    /// </summary>
    public const int BallLayer = 8, WallLayer = 9, HolleLayer = 10;
    static readonly Vector3 ButtonSize = new Vector3(200, 60, 1);
    /// <summary>
    /// FullScreen is 1280 by 720, which is exactly the height covered by the UI camera's
    /// orthographicSize of 360 (2 × 360 = 720).
    /// </summary>
    static readonly Vector3 FullScreen = new Vector3(1280, 720, 1);

    public static void Register()
    {
        // These names must match the ones passed to Host.Start; Program starts "Loader".
        Host.RegisterScene("Loader", Loader);
        Host.RegisterScene("GameStart", GameStart);
        Host.RegisterScene("Game", Game);
        // The backgroundLoader prefab is registered with a builder that adds nothing to it.
        Host.RegisterPrefab("backgroundLoader", g => { });
        // The GameRater prefab is built by the same Rater method that gives the menu its own
        // rater.
        Host.RegisterPrefab("GameRater", Rater);
    }

    // ---- helpers ----
    static GameObject Obj(string name, Transform parent, Vector3 position, bool active = true)
    {
        var g = new GameObject(name);
        // Passing false keeps the given transform local, so the position set next is relative to
        // the parent; a null parent makes a root.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        // In Unity, components added to an inactive object get Awake only when it is activated.
        // That is why scene roots are made inactive and switched on last, after their fields are
        // set.
        g.SetActive(active);
        return g;
    }

    static TextMesh Text(string name, Transform parent, Vector3 position, string text = "")
    {
        var t = Obj(name, parent, position).AddComponent<TextMesh>();
        t.text = text;
        return t;
    }

    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool active = true)
    {
        var g = Obj(name, parent, position, active);
        // The BoxCollider is what makes an object tappable; Program's Screen lists objects with
        // such colliders as buttons.
        g.AddComponent<BoxCollider>().size = size;
        return g;
    }

    /// <summary>A button that sends its message to the target when tapped.</summary>
    static GameObject Send(string name, Transform parent, Vector3 position, GameObject to, string message)
    {
        // Send pairs the collider with a ButtonConnectToServer that holds a target and a message
        // name. For example, "accept" sends "Close" to the privacy notice.
        var g = Box(name, parent, position, ButtonSize);
        var b = g.AddComponent<ButtonConnectToServer>();
        b.messageTo = to;
        b.message = message;
        return g;
    }

    static GameObject PopupButton(string name, Transform parent, Vector3 position, bool ok)
    {
        var g = Box(name, parent, position, ButtonSize);
        // okButton is true for confirming buttons (ok, continue, levels) and false for cancel and
        // leave.
        g.AddComponent<PopupButton>().okButton = ok;
        return g;
    }

    static Renderer Render(GameObject g, string material)
    {
        var r = g.AddComponent<MeshRenderer>();
        // Each call makes its own Standard material, named after its purpose.
        r.sharedMaterial = new Material(Shader.Find("Standard")) { name = material };
        return r;
    }

    // ---- Loader: the loader, the privacy notice, and the menu that is kept from then on ----
    static void Loader()
    {
        // The loader sits at z 950, between the UI camera (world z 900: the menu root's 1000 plus
        // the camera's local -100) and the menu at 1000, so it covers the menu.
        var loader = Obj("Loader", null, new Vector3(0, 0, 950), false);
        Box("loaderBackground", loader.transform, Vector3.zero, FullScreen);
        loader.AddComponent<StartLoader>().loaderText = Text("loading", loader.transform, new Vector3(0, 0, -1), "Loading");
        // The privacy notice's z of -5 puts it nearer the camera than the loader background and
        // its text.
        var privacy = Box("privacyNotice", loader.transform, new Vector3(0, 0, -5), FullScreen);
        privacy.AddComponent<PrivacyPolicy>();
        Text("privacyText", privacy.transform, new Vector3(0, 100, -1), "We respect your privacy. Read our policy and accept it to play.");
        Send("accept", privacy.transform, new Vector3(0, -200, -1), privacy, "Close");

        // The menu is built only if no MainMenu exists yet, so loading Loader again keeps the
        // existing menu rather than adding a second one.
        if (Object.FindObjectOfType<MainMenu>() == null) Menu();
        loader.SetActive(true);
    }

    static void Menu()
    {
        // The menu stands far behind the table's camera, and the table far behind the menu's camera.
        var root = Obj("Menu", null, new Vector3(0, 0, 1000), false);
        var t = root.transform;
        var camera = Obj("UICamera", t, new Vector3(0, 0, -100)).AddComponent<Camera>();
        // The MainCamera tag lets Camera.main find this camera. Depth 1 draws it after depth-0
        // cameras, such as the table camera, so it appears on top.
        camera.tag = "MainCamera";
        camera.orthographicSize = 360;
        camera.depth = 1;

        // All the menu controllers share the root object. A message sent to root with SendMessage
        // reaches every one of them that has a method of that name.
        var mainMenu = root.AddComponent<MainMenu>();
        var popups = root.AddComponent<PopupController>();
        root.AddComponent<OnScreenKeyboardManager>();
        root.AddComponent<SystemBack>();
        root.AddComponent<ServerController>();
        root.AddComponent<NetworkView>();
        root.AddComponent<MenuControllerGenerator>();
        root.AddComponent<onAppQuit>();

        var menuObject = Obj("menu", t, Vector3.zero);
        mainMenu.menuObject = menuObject;
        // The masterServer object starts inactive.
        mainMenu.masterServerGUI = Obj("masterServer", t, Vector3.zero, false);
        mainMenu.masterServerGUI.AddComponent<MasterServerGUI>();

        // the main panel
        var main = Obj("main", menuObject.transform, Vector3.zero);
        mainMenu.mainMenu = main;
        // The name button sends SetPlayerName to root, and its TextMesh is where MainMenu shows
        // the player's name.
        var name = Send("name", main.transform, new Vector3(-400, 300, 0), root, "SetPlayerName");
        mainMenu.playerName = name.AddComponent<TextMesh>();
        mainMenu.playerCoins = Text("coins", main.transform, new Vector3(400, 300, 0));
        Send("vsComputer", main.transform, new Vector3(0, 150, 0), root, "Start_Mode_3");
        Send("twoPlayers", main.transform, new Vector3(0, 50, 0), root, "Start_Mode_4");
        Send("challenges", main.transform, new Vector3(0, -50, 0), root, "Start_Mode_2");
        Send("lan", main.transform, new Vector3(0, -150, 0), root, "Start_Mode_1");
        Send("tutorial", main.transform, new Vector3(-400, -300, 0), root, "ShowTutorial");
        Send("leaderboard", main.transform, new Vector3(0, -300, 0), root, "PPPPPPPPPP");
        // Popups later finds the moreAI button by its path "menu/main/moreAI", so its name and
        // parent must stay as they are.
        mainMenu.noAdsButton = Box("noAds", main.transform, new Vector3(400, -300, 0), ButtonSize);
        mainMenu.noAdsButton.AddComponent<PurchaseButton>().type = ShopManager.PurchaseType.noAds;
        var moreAI = Box("moreAI", main.transform, new Vector3(400, -200, 0), ButtonSize);
        moreAI.AddComponent<PurchaseButton>().type = ShopManager.PurchaseType.moreAI;
        // Layout looks up "coins", "name" and "tutorial" by name inside main, so it must run after
        // those objects exist.
        Layout(main, camera);

        mainMenu.setsMenu = SetsMenu(menuObject.transform, root, camera);
        mainMenu.challengeMenu = ChallengeMenu(menuObject.transform, root, camera);
        mainMenu.multiMenu = MultiMenu(menuObject.transform, root);

        // Popups must follow the main panel because it looks up main's moreAI button.
        Popups(t, popups);
        Rater(Obj("GameRater", t, Vector3.zero));
        root.SetActive(true);

        // The manager is created inactive so that allSets is filled before its Awake runs on
        // activation.
        var challenges = new GameObject("ChallengeModeManager");
        challenges.SetActive(false);
        // The challenge sets are read from Resources/Challenges/set1 and set2, in that order.
        challenges.AddComponent<ChallengeModeManager>().allSets = new[] { "set1", "set2" }.Select(ChallengeSet).ToArray();
        challenges.SetActive(true);
        new GameObject("TablesManager").AddComponent<TablesManager>();
        new GameObject("RaterCallback").AddComponent<RaterCB>();
    }

    /// <summary>The main panel's layout: scaled on 4:3; on 16:9 the coins snap to the top right with
    /// their icon beside them, the name is resized and the tutorial button moved.</summary>
    static void Layout(GameObject main, Camera camera)
    {
        // The coins snap to the top right at start and inform the icon's snap. That snap runs
        // later, at late start, and places the icon left of the coins. The name resize and the
        // tutorial move act at awake.
        main.AddComponent<Scale43>();
        var coins = main.transform.Find("coins").gameObject;
        var icon = Obj("coinIcon", main.transform, new Vector3(0, 300, 0));
        var iconSnap = icon.AddComponent<MIVEFEN.Helpers.Snap>();
        iconSnap.targetSnapType = MIVEFEN.Helpers.Snap.ESnapTarget.snapToReferencedObject;
        iconSnap.reference = coins.transform;
        iconSnap.horisontalPosition = MIVEFEN.Helpers.Snap.EFloatHorisontal.Left;
        iconSnap.margin = new Rect(-60, 0, 0, 0);
        iconSnap.floatType = MIVEFEN.Helpers.Snap.EFloatAxis.x;
        iconSnap.priority = MIVEFEN.Helpers.LayoutTemplate.EPriority.atLateStart;
        var coinsSnap = coins.AddComponent<MIVEFEN.Helpers.Snap>();
        coinsSnap.cam = camera;
        coinsSnap.horisontalPosition = MIVEFEN.Helpers.Snap.EFloatHorisontal.Right;
        coinsSnap.verticalPosition = MIVEFEN.Helpers.Snap.EFloatVertical.Up;
        coinsSnap.margin = new Rect(0, 60, 100, 0);
        coinsSnap.priority = MIVEFEN.Helpers.LayoutTemplate.EPriority.atStart;
        coinsSnap.objectsToInform = new MonoBehaviour[] { iconSnap };
        var resize = main.transform.Find("name").gameObject.AddComponent<MIVEFEN.Helpers.Resize>();
        resize.percentage = 80;
        resize.target = MIVEFEN.Helpers.LayoutTemplate.ETarget.both;
        resize.priority = MIVEFEN.Helpers.LayoutTemplate.EPriority.atAwake;
        var move = main.transform.Find("tutorial").gameObject.AddComponent<MIVEFEN.Helpers.Move>();
        move.newPosition = new Vector3(0, 20, 0);
        move.priority = MIVEFEN.Helpers.LayoutTemplate.EPriority.atAwake;
    }

    static ChallengeModeManager.ChallengeSet ChallengeSet(string folder)
    {
        // Every .txt file in the folder is loaded through Resources by its path without extension.
        // The paths are sorted as strings, so files 1, 2 and 10 load in the order 1, 10, 2.
        var files = System.IO.Directory.GetFiles(System.IO.Path.Combine(Host.ResourcesFolder, "Challenges", folder), "*.txt");
        return new ChallengeModeManager.ChallengeSet
        {
            challengeInfo = files.OrderBy(f => f).Select(f => Resources.Load("Challenges/" + folder + "/" + System.IO.Path.GetFileNameWithoutExtension(f)) as TextAsset).ToArray()
        };
    }

    static GameObject SetsMenu(Transform parent, GameObject root, Camera camera)
    {
        // The sets panel starts inactive, at z 1 inside the menu.
        var sets = Box("sets", parent, new Vector3(0, 0, 1), FullScreen, false);
        sets.GetComponent<BoxCollider>().center = new Vector3(0, 0, 10); // behind the cards, which DivisionSwipe places at z 0 and up
        sets.AddComponent<Collider2D>();
        sets.AddComponent<AudioSource>();
        var swipe = sets.AddComponent<DivisionSwipe>();
        swipe.uiCamera = camera;
        swipe.Cards = new DivisionCard[2];
        for (int i = 0; i < swipe.Cards.Length; i++)
        {
            // The two cards stand 220 apart, at x 0 and x 220.
            var card = Box("set" + (i + 1), sets.transform, new Vector3(220 * i, -60, -1), new Vector3(200, 300, 1));
            var c = card.AddComponent<DivisionCard>();
            c.swipe = swipe;
            c.Division = i;
            c.mainMenu = root;
            c.DoubleColorObject = new GameObject[0];
            c.button = Obj("cardButton", card.transform, Vector3.zero).AddComponent<SpriteRenderer>();
            // Each completion text's set is the card index plus 2: card set1 gets 2, and card set2
            // gets 3.
            Text("completion" + (i + 1), card.transform, new Vector3(0, -100, -1)).gameObject.AddComponent<ChallengeCompletion>().set = i + 2;
            swipe.Cards[i] = c;
        }
        Send("setsBack", sets.transform, new Vector3(-500, 300, -1), root, "BackFromSetsMenu");
        return sets;
    }

    static GameObject ChallengeMenu(Transform parent, GameObject root, Camera camera)
    {
        var menu = Obj("challengeMenu", parent, Vector3.zero, false);
        var pagerObject = Box("pager", menu.transform, new Vector3(0, 0, -1), new Vector3(1280, 500, 1));
        var pager = pagerObject.AddComponent<Pager>();
        pager.uiCamera = camera;
        // The pager's displacement of 1280 matches the spacing of the pages laid out below.
        pager.displacement = 1280;
        pager.speed = 4;
        pager.pageNumber = Text("page", menu.transform, new Vector3(0, -300, 0));
        pager.pages = new Transform[2];
        for (int p = 0; p < pager.pages.Length; p++)
        {
            // The pages stand side by side, 1280 apart along x: page1 at 0 and page2 at 1280.
            pager.pages[p] = Obj("page" + (p + 1), menu.transform, new Vector3(p * 1280, 0, 0)).transform;
            for (int i = 0; i < 10; i++)
            {
                int n = p * 10 + i;
                // n numbers the challenges 0 to 19, in a grid of five columns and two rows per
                // page. For p = 1 and i = 7: n = 17, x = -480 + 240 × 2 = 0, y = -100, and the
                // name is "challenge18".
                var button = Box("challenge" + (n + 1), pager.pages[p], new Vector3(-480 + 240 * (i % 5), i < 5 ? 100 : -100, 0), new Vector3(200, 150, 1));
                var click = button.AddComponent<SelectChallengeClick>();
                click.challenge = n;
                click.mainMenu = root.GetComponent<MainMenu>();
                foreach (var sprite in new[] { "spriteActive", "spriteInactive", "ballActive", "ballInactive", "spriteDown" })
                    typeof(SelectChallengeClick).GetField(sprite).SetValue(click, new Sprite { name = sprite });
                Obj("button_play", button.transform, Vector3.zero).AddComponent<SpriteRenderer>();
                Obj("ball", button.transform, Vector3.zero).AddComponent<SpriteRenderer>();
            }
        }
        // The paging buttons send their messages to the pager's own object, where the Pager
        // component lives.
        Send("nextPage", menu.transform, new Vector3(500, -300, -2), pagerObject, "NextPage");
        Send("previousPage", menu.transform, new Vector3(-500, -300, -2), pagerObject, "PrevPage");
        Send("challengesBack", menu.transform, new Vector3(-500, 300, -2), root, "BackFromChallengeMenu");
        return menu;
    }

    static GameObject MultiMenu(Transform parent, GameObject root)
    {
        var multi = Obj("multi", parent, Vector3.zero, false);
        var t = multi.transform;
        var lobby = multi.AddComponent<MultiModeManager>();
        lobby.hostsGO = new GameObject[5];
        lobby.hosts = new TextMesh[5];
        for (int i = 0; i < 5; i++)
        {
            // The five table rows stand 80 apart, at y 250, 170, 90, 10 and -70, and send
            // "GameNameClick_1" to "GameNameClick_5" to the lobby.
            lobby.hostsGO[i] = Send("table" + (i + 1), t, new Vector3(-300, 250 - 80 * i, 0), multi, "GameNameClick_" + (i + 1));
            lobby.hosts[i] = lobby.hostsGO[i].AddComponent<TextMesh>();
        }
        var ip = Box("ip", t, new Vector3(300, 250, 0), ButtonSize);
        // In this chained assignment, one TextMesh becomes both the IPText's thisText and the
        // lobby's serverIP_text; the port and prize rows follow the same pattern.
        lobby.serverIP_text = ip.AddComponent<IPText>().thisText = ip.AddComponent<TextMesh>();
        var port = Box("port", t, new Vector3(300, 170, 0), ButtonSize);
        lobby.serverPortConnect_text = port.AddComponent<SetPortText>().thisText = port.AddComponent<TextMesh>();
        // The port for creating a table starts out as the text "6023".
        lobby.serverPortCreate_text = Text("hostPort", t, new Vector3(300, 10, 0), "6023");
        var prize = Box("prize", t, new Vector3(300, -70, 0), ButtonSize);
        lobby.prize_text = prize.AddComponent<SetPrizeText>().thisText = prize.AddComponent<TextMesh>();
        Send("connect", t, new Vector3(300, 90, 0), multi, "Connect");
        Send("create", t, new Vector3(300, -150, 0), multi, "StartServer");
        Send("lanBack", t, new Vector3(-500, 300, 0), root, "BackFromMultiMenu");
        var coins = Text("lanCoins", t, new Vector3(300, -250, 0));
        coins.gameObject.AddComponent<CoinsText>().thisText = coins;
        return multi;
    }

    static void Popups(Transform parent, PopupController popups)
    {
        // Each popup is a full-screen box at z -10, in front of the menu, and starts hidden.
        var info = Box("info", parent, new Vector3(0, 0, -10), FullScreen, false);
        popups.popup1btn = info;
        popups.popup1btnTitle = Text("infoTitle", info.transform, new Vector3(0, 150, -1));
        popups.popup1btnMessage = Text("infoMessage", info.transform, new Vector3(0, 50, -1));
        // The TextMesh on the info popup's ok button becomes popup1btnButton.
        popups.popup1btnButton = PopupButton("ok", info.transform, new Vector3(0, -150, -1), true).AddComponent<TextMesh>();

        var confirm = Box("confirm", parent, new Vector3(0, 0, -10), FullScreen, false);
        popups.popup2btn = confirm;
        popups.popup2btnTitle = Text("confirmTitle", confirm.transform, new Vector3(0, 150, -1));
        popups.popup2btnMessage = Text("confirmMessage", confirm.transform, new Vector3(0, 50, -1));
        PopupButton("ok", confirm.transform, new Vector3(-150, -150, -1), true);
        PopupButton("cancel", confirm.transform, new Vector3(150, -150, -1), false);

        var win = Box("winLoose", parent, new Vector3(0, 0, -10), FullScreen, false);
        popups.popupWinLoose = win;
        popups.bg = Render(win, "background");
        popups.winBGmat = new Material(Shader.Find("Standard")) { name = "win" };
        popups.looseBGmat = new Material(Shader.Find("Standard")) { name = "loose" };
        popups.winLooseRend = Obj("banner", win.transform, new Vector3(0, 150, -1)).AddComponent<SpriteRenderer>();
        // These sprite names are what Program's Screen prints beside the winLoose popup.
        popups.winSprite = new Sprite { name = "You win" };
        popups.looseSprite = new Sprite { name = "You lose" };
        popups.winParticles = Obj("winParticles", win.transform, Vector3.zero, false);
        popups.looseParticles = Obj("looseParticles", win.transform, Vector3.zero, false);
        popups.continueButtonText = PopupButton("continue", win.transform, new Vector3(-150, -150, -1), true).AddComponent<TextMesh>();
        PopupButton("leave", win.transform, new Vector3(150, -150, -1), false);

        popups.tutorialGO = Box("tutorialPopup", parent, new Vector3(0, 0, -10), FullScreen, false);
        popups.tutorialGO.AddComponent<hidePopupOnTap>();
        Text("tutorialText", popups.tutorialGO.transform, new Vector3(0, 0, -1), "Aim with the cue, then shoot: pot your balls, then the black.");

        var level = Box("aiLevel", parent, new Vector3(0, 0, -10), FullScreen, false);
        popups.aiLevelGO = level;
        for (int i = 0; i < 5; i++)
        {
            var button = PopupButton("level" + (i + 1), level.transform, new Vector3(-400 + 200 * i, 0, -1), true);
            button.AddComponent<AILevelButton>().level = i;
        }
        var more = Box("MoreUIButton", level.transform, new Vector3(0, -200, -1), ButtonSize);
        more.AddComponent<PurchaseButton>().type = ShopManager.PurchaseType.moreAI;
        // Both the popup's own More button and the main panel's moreAI are collected. The second
        // is found by its path under parent, the menu root.
        popups.moreAIObjects = new[] { more, parent.Find("menu/main/moreAI").gameObject };
        // The loading overlay, at z -20, lies in front of every popup.
        popups.Loader = Box("loadingOverlay", parent, new Vector3(0, 0, -20), FullScreen, false);
    }

    static void Rater(GameObject raterObject)
    {
        var rater = raterObject.AddComponent<GameRater>();
        // The rater window, at z -30, is in front of its input blocker at -25.
        var window = Obj("raterWindow", rater.transform, new Vector3(0, 0, -30), false);
        var raterWindow = window.AddComponent<RaterWindow>();
        raterWindow.inputBlocker = Box("raterBlocker", rater.transform, new Vector3(0, 0, -25), FullScreen, false);
        raterWindow.raterWindow = Obj("rate", window.transform, Vector3.zero);
        Text("raterText", raterWindow.raterWindow.transform, new Vector3(0, 100, -1), "Do you like the game?");
        string[] actions = { "later", "low", "high" };
        for (int i = 0; i < actions.Length; i++)
        {
            // Each lambda captures its own copy. If it captured i, the loop's shared variable,
            // every button would call RateAction(3).
            int action = i;
            // later, low and high stand at x -250, 0 and 250 and pass 0, 1 and 2.
            Box(actions[i], raterWindow.raterWindow.transform, new Vector3(-250 + 250 * i, -100, -1), ButtonSize)
                .AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => raterWindow.RateAction(action));
        }
        raterWindow.thanksWindow = Obj("thanks", window.transform, Vector3.zero, false);
        Text("thanksText", raterWindow.thanksWindow.transform, new Vector3(0, 100, -1), "Thank you!");
        // close sends CloseRater to the rater window object.
        Send("close", raterWindow.thanksWindow.transform, new Vector3(0, -100, -1), window, "CloseRater");
        rater.raterWindow = window;
    }

    // ---- GameStart: the menu's backdrop ----
    static void GameStart()
    {
        // The backdrop stands at y -1000, far from the table's origin.
        var root = Obj("Backdrop", null, new Vector3(0, -1000, 0), false);
        var table = root.AddComponent<RandomTable>();
        table.tabletex = Render(Obj("tableCloth", root.transform, Vector3.zero), "cloth");
        // The floor lies one unit below the table cloth.
        table.floortex = Render(Obj("floor", root.transform, Vector3.down), "floor");
        table.tableTextures = new[] { "green cloth", "blue cloth", "red cloth", "grey cloth" }.Select(n => new Texture { name = n }).ToArray();
        table.floorTextures = new[] { "wooden floor", "carpet", "tiles" }.Select(n => new Texture { name = n }).ToArray();
        Obj("carousel", root.transform, new Vector3(0, 5, 0)).AddComponent<carousel>();
        var wink = Obj("wink", root.transform, new Vector3(3, 5, 0));
        Render(wink, "eyes");
        wink.AddComponent<Wink>();
        root.SetActive(true);
    }

    // ---- Game: the table ----
    public const float BallRadius = 0.3f;

    static void Game()
    {
        var root = Obj("Table", null, Vector3.zero, false);
        var t = root.transform;
        // The camera stands 50 above the table and looks straight down, so the screen's vertical
        // axis is world z. An orthographicSize of 12 shows z from -12 to 12, which covers the
        // cushions at ±10.5.
        var camera = Obj("TableCamera", t, new Vector3(0, 50, 0)).AddComponent<Camera>();
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.orthographicSize = 12;

        // RegisterPrefab's result is used as the shadow prefab for every ball; its shadow child
        // hangs one ball radius below.
        var shadow = Host.RegisterPrefab("ballShadow", g => Render(Obj("shadow", g.transform, Vector3.down * BallRadius), "shadow")).transform;
        var balls = new List<BallController>();
        var cueBall = Ball(t, 0, new Vector3(0, 0, -6), shadow);
        balls.Add(cueBall);
        // The rack lists ball ids in triangle order, row by row from the apex.
        int[] rack = { 1, 9, 2, 10, 8, 3, 11, 4, 12, 5, 13, 6, 14, 7, 15 };
        for (int row = 0, n = 0; row < 5; row++)
            for (int j = 0; j <= row; j++, n++)
                balls.Add(Ball(t, rack[n], new Vector3((j - row / 2f) * 2 * BallRadius, 0, 5 + row * 1.75f * BallRadius), shadow));

        var holles = new Transform[6];
        // The pockets' mouths lie a little inside the cushions, so that a ball's way into one is open.
        Vector3[] pockets = { new Vector3(-4.8f, 0, -9.8f), new Vector3(4.8f, 0, -9.8f), new Vector3(-4.9f, 0, 0), new Vector3(4.9f, 0, 0), new Vector3(-4.8f, 0, 9.8f), new Vector3(4.8f, 0, 9.8f) };
        for (int i = 0; i < 6; i++)
        {
            var pocket = Obj("pocket" + i, t, pockets[i]);
            pocket.AddComponent<HolleController>();
            pocket.AddComponent<showThis>();
            // The kinematic body makes physics leave the pocket in place.
            pocket.AddComponent<Rigidbody>().isKinematic = true;
            var trigger = Obj("trigger", pocket.transform, Vector3.zero);
            // The HolleLayer is what AIv2's holleAndWallMask selects.
            trigger.layer = HolleLayer;
            var sphere = trigger.AddComponent<SphereCollider>();
            sphere.radius = 0.6f;
            sphere.isTrigger = true;
            holles[i] = pocket.transform;
        }
        // Each cushion is one unit thick: the side cushions' inner faces lie at x ±5, and the end
        // cushions' at z ±10.
        Cushion(t, "cushionLeft", new Vector3(-5.5f, 0, 0), new Vector3(1, 1, 20));
        Cushion(t, "cushionRight", new Vector3(5.5f, 0, 0), new Vector3(1, 1, 20));
        Cushion(t, "cushionNear", new Vector3(0, 0, -10.5f), new Vector3(10, 1, 1));
        Cushion(t, "cushionFar", new Vector3(0, 0, 10.5f), new Vector3(10, 1, 1));

        var cueObject = Obj("cue", t, Vector3.zero);
        var cue = cueObject.AddComponent<CueController>();
        // Ids 0 to 15 occur once each, so after sorting an array index equals the ball's id:
        // ballControllers[3].id is 3.
        cue.ballControllers = balls.OrderBy(b => b.id).ToArray();
        cue.cuePivot = Obj("cuePivot", t, cueBall.transform.position).transform;
        // The pivot starts at the cue ball, facing (0,0,5), straight along +z, which Screen prints
        // as an aim of 0.0.
        cue.cuePivot.LookAt(new Vector3(0, 0, 5));
        cue.ballRadius = BallRadius;
        cue.wallAndBallMask = (1 << BallLayer) | (1 << WallLayer);
        cue.ballMask = 1 << BallLayer;

        var aiObject = Obj("computer", t, Vector3.zero);
        // The five AIs share one object and one cue controller, in the order AIv2 to AIv6.
        var ais = new AIBase[] { aiObject.AddComponent<AIv2>(), aiObject.AddComponent<AIv3>(), aiObject.AddComponent<AIv4>(), aiObject.AddComponent<AIv5>(), aiObject.AddComponent<AIv6>() };
        foreach (var ai in ais) ai.cueController = cue;
        ((AIv2)ais[0]).holleAndWallMask = (1 << HolleLayer) | (1 << WallLayer);
        ((AIv3)ais[1]).holles = holles;
        ((AIv4)ais[2]).holles = holles;
        ((AIv5)ais[3]).holles = holles;
        ((AIv5)ais[4]).holles = holles;
        aiObject.AddComponent<VsAIModeManager>()._ai = ais;

        var gameMenu = Obj("gameMenu", t, Vector3.zero).AddComponent<GameMenu>();
        var adjust = Obj("adjust", t, Vector3.zero).AddComponent<AdjustButtonsMenu>();
        adjust.cueController = cue;
        // The two fine-aim buttons stand at x 14 (aimL, sending "AdjustL") and x 18 (aimR, sending
        // "AdjustR").
        foreach (var (side, x) in new[] { ("L", 14f), ("R", 18f) })
        {
            var button = Box("aim" + side, t, new Vector3(x, 1, -5), new Vector3(3, 1, 2)).AddComponent<AdjustButton>();
            button.menu = adjust;
            button.adjustMessage = "Adjust" + side;
        }
        // The shot button sends "Shot" to the cue's object, and its collider is shrunk from
        // ButtonSize to the table's 3 by 1 by 2 scale.
        Send("shot", t, new Vector3(16, 1, -8), cueObject, "Shot").GetComponent<BoxCollider>().size = new Vector3(3, 1, 2);
        var camera2D = Box("camera3D", t, new Vector3(16, 1, 8), new Vector3(3, 1, 2)).AddComponent<Button>();
        camera2D.messageTo = gameMenu.gameObject;
        camera2D.message = "ChangeCamera";

        var gui = Obj("prizeShots", t, new Vector3(-16, 1, 8));
        gui.tag = "prizeetc";
        var prizeShots = gui.AddComponent<PrizeShotsGUIManager>();
        prizeShots.text = Text("prizeLabel", gui.transform, Vector3.zero, "Prize").gameObject;
        prizeShots.coin = Obj("coin", gui.transform, Vector3.zero);
        prizeShots.prize = Text("prizeValue", gui.transform, Vector3.zero).gameObject;
        // The shots panel starts hidden, with its shotsLeft text inside it.
        prizeShots.otherText = Obj("shotsPanel", gui.transform, Vector3.zero, false);
        prizeShots.shots = Text("shotsLeft", prizeShots.otherText.transform, Vector3.zero);

        var interfaceManager = Obj("interface", t, Vector3.zero).AddComponent<InterfaceManager>();
        interfaceManager.profileLeft = Text("playerProfile", t, new Vector3(-16, 1, 10), "Player 1").gameObject;
        interfaceManager.profileRight = Text("opponentProfile", t, new Vector3(16, 1, 10), "Player 2").gameObject;
        interfaceManager.prize = gui;
        root.SetActive(true);
    }

    static BallController Ball(Transform parent, int id, Vector3 position, Transform shadow)
    {
        // The name "ball" plus id is how Program's pot and touch commands find each ball.
        var g = Obj("ball" + id, parent, position);
        g.layer = BallLayer;
        g.AddComponent<SphereCollider>().radius = BallRadius;
        g.AddComponent<Rigidbody>();
        var ball = g.AddComponent<BallController>();
        ball.id = id;
        ball.isMain = id == 0;
        // The type is derived from the id: 0 is the cue ball, 8 the black, 1 to 7 solid and 9 to
        // 15 striped.
        ball.ballType = id == 0 ? BallController.BallType.cb : id == 8 ? BallController.BallType.black : id < 8 ? BallController.BallType.solid : BallController.BallType.striped;
        g.AddComponent<AddShadow>().shadow = shadow;
        g.AddComponent<GuiBall>().id = id;
        g.AddComponent<ShowBallIcon>();
        return ball;
    }

    static void Cushion(Transform parent, string name, Vector3 position, Vector3 size)
    {
        // Cushions go on WallLayer so that they match the wall bits of the cue and AI masks.
        Box(name, parent, position, size).layer = WallLayer;
    }
}
