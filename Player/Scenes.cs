// The host's part that Unity's editor files would hold: the assets (prefabs, lists, blank placeholder art
// and sound) and the scenes, built in code and registered with the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Scenes builds in code everything a scene file would hold. Register must run once before any
/// scene loads: it first makes the shared assets into the static fields, then registers one builder
/// method per scene name. Each builder creates its scene's objects and wires them to those assets,
/// so every load of a scene gets the same lists, prefabs and result objects.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer 8 holds the Stage collider. The DropPointCtrl mask is 1 &lt;&lt; 8, which is 256, so
    /// only that layer is selected.
    /// </summary>
    public const int DropLayer = 8;

    static PartsList _partsList;
    static EnemyList _enemyList;
    static GachaList _gachaList;
    static AudioMixer _mixer;
    static GameObject _listButton;
    static GameObject _battleResult;
    static GameObject[] _resultObjects;
    static GameObject _gachaResult;

    public static void Register()
    {
        // Every object created while AssetMode is true counts as an asset. The flag is cleared
        // before the scenes are registered.
        Host.AssetMode = true;
        _mixer = new AudioMixer { name = "MasterMixer" };
        _partsList = ScriptableObject.CreateInstance<PartsList>();
        // The Part arguments are, in order: id, name, comment, rank, power, critical, defence,
        // stamina, attackEnergy and moveSpeed. In each list the first entry is the rank 1 test
        // part and the other two are rank 2.
        _partsList._bumperList = new List<GameObject>
        {
            Part("testbumper", "Test Bumper", "A plain ring for practice.", 1, 30, 5, 20, 20, 20, 2),
            Part("bumper_blade", "Blade Bumper", "Sharp edges that bite on contact.", 2, 60, 10, 10, 10, 25, 3),
            Part("bumper_wall", "Wall Bumper", "A thick ring that shrugs off hits.", 2, 15, 3, 60, 30, 15, 1),
        };
        _partsList._bodyList = new List<GameObject>
        {
            Part("testbody", "Test Body", "A balanced body for practice.", 1, 20, 3, 40, 50, 30, 2),
            Part("body_heavy", "Heavy Body", "Heavy and slow, hard to knock out.", 2, 25, 2, 70, 80, 20, 1),
            Part("body_swift", "Swift Body", "Light and quick on the attack.", 2, 35, 8, 20, 40, 40, 4),
        };
        _partsList._shaftList = new List<GameObject>
        {
            Part("testshaft", "Test Shaft", "A round tip for practice.", 1, 10, 2, 20, 40, 20, 3),
            Part("shaft_sharp", "Sharp Shaft", "A needle tip that moves fast.", 2, 20, 6, 10, 30, 25, 5),
            Part("shaft_flat", "Flat Shaft", "A wide tip that spins for long.", 2, 10, 2, 30, 70, 15, 2),
        };
        Host.RegisterAsset("PartsList", _partsList);
        Host.RegisterAsset("SpinnerUnit", Top("SpinnerUnit"));
        Host.RegisterAsset("Button_PartsContent", PartsButtonPrefab());
        // Each effect asset is a GameObject with a ParticleSystem and a ParticleAutoDestroy,
        // registered under its own name.
        foreach (string effect in new[] { "Effect_OnStage", "Effect_HitFire", "Effect_Critical", "Effect_SpinAttack" })
        {
            Host.RegisterAsset(effect, new GameObject(effect, typeof(ParticleSystem), typeof(ParticleAutoDestroy)));
        }

        _enemyList = ScriptableObject.CreateInstance<EnemyList>();
        // The numbers are indices into the three part lists, followed by the plus level and the
        // battle point bonus. Blaze, for example, gets bumper_blade, body_swift and shaft_sharp at
        // plus 3, with a bonus of 150.
        _enemyList._enemyList = new[]
        {
            Enemy("Blaze", EnemySetting.BattleType.Attack, 1, 2, 1, 3, 150),
            Enemy("Bastion", EnemySetting.BattleType.Defence, 2, 1, 0, 5, 120),
            Enemy("Marathon", EnemySetting.BattleType.Stamina, 0, 1, 2, 0, 100),
        };
        _gachaList = ScriptableObject.CreateInstance<GachaList>();
        // Each list of parts is turned into gacha entries with matching drop rates.
        _gachaList._bumperList = Rates(_partsList._bumperList);
        _gachaList._bodyList = Rates(_partsList._bodyList);
        _gachaList._shaftList = Rates(_partsList._shaftList);

        // The enemy list button is a prefab: it has a Text_Name label, and its click calls
        // ActivatePanel with true.
        _listButton = new GameObject("EnemyListButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(EnemyListSetting));
        Label("Text_Name", _listButton.transform, "");
        _listButton.GetComponent<Button>().onClick.AddPersistentListener(_listButton.GetComponent<EnemyListSetting>(), "ActivatePanel", true);

        // The battle result canvas holds one panel of score labels. Its BackButton carries two
        // listeners, setInterstitial and checkReview.
        _battleResult = new GameObject("ResultCanvas", typeof(RectTransform), typeof(InterstitialSetting), typeof(ReviewManager));
        GameObject panel = Make("Panel", _battleResult.transform);
        foreach (string text in new[] { "BattleTime", "StaminaRest", "BattleScore", "EnemyBonus", "TotalScore", "CurrentBattlePoint" })
        {
            Label(text, panel.transform, "");
        }
        Button back = Btn("BackButton", _battleResult.transform, _battleResult.GetComponent<InterstitialSetting>(), "setInterstitial");
        back.onClick.AddPersistentListener(_battleResult.GetComponent<ReviewManager>(), "checkReview");
        // Each result object is a root-level label whose text equals its name. The array order
        // Victory, Defeat, Draw is what GameCtrl receives.
        _resultObjects = new[] { "VICTORY", "DEFEAT", "DRAW" }.Select(r => Label(r, null, r).gameObject).ToArray();

        // The gacha result canvas gets a half-second close sound. Its CloseButton runs CloseSystem
        // and SelfDestroy.
        _gachaResult = new GameObject("GachaResultCanvas", typeof(RectTransform), typeof(GachaResultCtrl), typeof(Destroyer));
        _gachaResult.GetComponent<GachaResultCtrl>()._closeSE = Clip("CloseSE", 0.5f);
        Label("Result", _gachaResult.transform, "");
        Button close = Btn("CloseButton", _gachaResult.transform, _gachaResult.GetComponent<GachaResultCtrl>(), "CloseSystem");
        close.onClick.AddPersistentListener(_gachaResult.GetComponent<Destroyer>(), "SelfDestroy");
        Host.AssetMode = false;

        // Each scene builder is registered under the name that Boot, the load command and the game
        // use to load it.
        Host.RegisterScene("DammyScene", DammyScene);
        Host.RegisterScene("TitleScene", TitleScene);
        Host.RegisterScene("CustomizeScene", CustomizeScene);
        Host.RegisterScene("EnemyListScene", EnemyListScene);
        Host.RegisterScene("BattleScene", BattleScene);
        Host.RegisterScene("GachaScene", GachaScene);
    }

    static void DammyScene()
    {
        // BGMManager's Awake keeps its object across scene loads, so the music sources built here
        // outlive DammyScene.
        BGMManager bgm = new GameObject("BGMManager", typeof(BGMManager)).GetComponent<BGMManager>();
        bgm._bgmSource = Make("BGM", bgm.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        bgm._jingleSource = Make("Jingle", bgm.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        bgm._audioMixer = _mixer;
        FadeManager fade = new GameObject("FadeManager", typeof(RectTransform), typeof(Image), typeof(FadeManager)).GetComponent<FadeManager>();
        fade._fadeImage = fade.GetComponent<Image>();
        // The fade image starts fully transparent, with alpha 0.
        fade._fadeImage.color = new Color(0, 0, 0, 0);
        // The DammyScene component comes last, after BGMManager and FadeManager already exist in
        // the scene.
        new GameObject("DammyScene", typeof(DammyScene));
    }

    static void TitleScene()
    {
        Cam("Main Camera", null, true).gameObject.AddComponent<CameraAspect>();
        new GameObject("SS", typeof(SS));
        Transform canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        Toggle sound = Make("SoundToggle", canvas, typeof(Toggle), typeof(AudioSetting)).GetComponent<Toggle>();
        // isOn is set before the listener is attached, so the starting value reaches no
        // SetAudioOption call.
        sound.isOn = true;
        sound.onValueChanged.AddPersistentListener(sound.GetComponent<AudioSetting>(), "SetAudioOption");
        AdvertiseButtonManager ads = new GameObject("AdvertiseButtonManager", typeof(AdvertiseButtonManager)).GetComponent<AdvertiseButtonManager>();
        Btn("RankingButton", canvas, ads, "clickRankingButton");
        Btn("AppsButton", canvas, ads, "clickSytalorButton");
        Btn("FacebookButton", canvas, ads, "clickFacebookButton");
        Btn("TwitterButton", canvas, ads, "clickTwitterButton");
        SYTALORAppsWebView web = new GameObject("SYTALORAppsWebView", typeof(SYTALORAppsWebView)).GetComponent<SYTALORAppsWebView>();
        // One component serves both buttons: open passes true to setVisible, and close passes
        // false.
        Btn("AppsOpenButton", canvas, web, "setVisible", true);
        Btn("AppsCloseButton", canvas, web, "setVisible", false);
    }

    /// <summary>
    /// This order of stats fixes the order of the gauges, the number labels and the detail fields
    /// that are built from it.
    /// </summary>
    static readonly string[] Stats = { "Power", "Defense", "Stamina", "Critical", "AttackEnergy" };

    static void CustomizeScene()
    {
        Cam("Main Camera", null, true);
        Transform canvas = Make("Canvas_UI", null, typeof(RectTransform)).transform;
        CustomizePartsCtrl ctrl = new GameObject("CustomizePartsCtrl", typeof(CustomizePartsCtrl)).GetComponent<CustomizePartsCtrl>();
        ctrl._spinnerPosition = new GameObject("SpinnerPosition").transform;
        // _statsGauges and _statsNums are built in Stats order, so index 0 is Power and index 4 is
        // AttackEnergy.
        ctrl._statsGauges = Stats.Select(s => Img(s + "Gauge", canvas, "gauge")).ToArray();
        ctrl._statsNums = Stats.Select(s => Label(s + "Num", canvas, "")).ToArray();
        ctrl._partListPanel = Scroll("PartsScroll", canvas);
        ctrl._myInputField = Make("NameInput", canvas, typeof(InputField)).GetComponent<InputField>();
        // The type command invokes onEndEdit, which is how a typed name reaches
        // SetPlayerSpinnerName.
        ctrl._myInputField.onEndEdit.AddPersistentListener(ctrl, "SetPlayerSpinnerName");
        Btn("BumperButton", canvas, ctrl, "OpenPartsList_Bumper");
        Btn("BodyButton", canvas, ctrl, "OpenPartsList_Body");
        Btn("ShaftButton", canvas, ctrl, "OpenPartsList_Shaft");

        GameObject panel = Make("DetailPanel", canvas, typeof(RectTransform), typeof(PartsDetailCtrl));
        PartsDetailCtrl detail = panel.GetComponent<PartsDetailCtrl>();
        detail._signs = new[] { Sprite("sign_equal"), Sprite("sign_up"), Sprite("sign_down") };
        detail._partsName = Label("Name", panel.transform, "");
        detail._partsComment = Label("Comment", panel.transform, "");
        foreach (string stat in Stats)
        {
            // The stat name becomes a field name by lowering its first letter and adding an
            // underscore: "AttackEnergy" becomes "_attackEnergy", then "_attackEnergyChange" and
            // "_attackEnergySign". If such a field does not exist, GetField in Set returns null
            // and SetValue throws.
            string field = "_" + char.ToLower(stat[0]) + stat.Substring(1);
            Set(detail, field, Label(stat, panel.transform, ""));
            Set(detail, field + "Change", Label(stat + "Change", panel.transform, ""));
            Set(detail, field + "Sign", Img(stat + "Sign", panel.transform, null));
        }
        detail._thumbnail = Img("Thumbnail", panel.transform, null);
        detail._plusNum = Make("Plus", panel.transform, typeof(Image));
        Label("PlusNum", detail._plusNum.transform, "");
        // CloseButton calls SetActive(false) on the panel itself.
        Btn("CloseButton", panel.transform, panel, "SetActive", false);
        // The panel starts inactive. While hidden, neither GameObject.Find nor the bracket walk
        // can reach it.
        panel.SetActive(false);
    }

    static void EnemyListScene()
    {
        Cam("Main Camera", null, true);
        Transform canvas = Make("Canvas_UI", null, typeof(RectTransform)).transform;
        EnemyListCtrl ctrl = new GameObject("EnemyListCtrl", typeof(EnemyListCtrl)).GetComponent<EnemyListCtrl>();
        ctrl._defaultBGM = Clip("MenuBGM", 60f);
        // The controller gets the Content object inside the scroll view, not the ScrollRect.
        ctrl._content = Scroll("EnemyScroll", canvas).content.gameObject;
        ctrl._enemyList = _enemyList;
        ctrl._listButton = _listButton;
        ctrl._buttonType = new[] { Sprite("button_attack"), Sprite("button_defence"), Sprite("button_stamina") };
        ctrl._sortTypeImages = new[] { Sprite("sort_all"), Sprite("sort_attack"), Sprite("sort_defence"), Sprite("sort_stamina") };
        Btn("SortButton", canvas, ctrl, "ChangeSortType");
        ctrl._sortTypeIndivator = Img("SortTypeIndicator", canvas, "sort_all");
        // The close button first calls destroyChild on SpinnerStage, then hides the stats panel.
        GameObject stage = new GameObject("SpinnerStage", typeof(DestroyChild));

        GameObject panel = Make("EnemyStatsPanel", canvas);
        Label("Text_Name", panel.transform, "");
        foreach (string stat in Stats)
        {
            Label(stat + "Num", panel.transform, "");
            Img(stat + "_Gauge", panel.transform, "gauge");
        }
        Label("EnemyBonus", panel.transform, "");
        Button close = Btn("CloseButton", panel.transform, stage.GetComponent<DestroyChild>(), "destroyChild");
        close.onClick.AddPersistentListener(panel, "SetActive", false);
        panel.SetActive(false);
    }

    static void BattleScene()
    {
        // The scripts treat time scale 2 as normal play.
        Time.timeScale = 2f;
        // The main camera hangs under this pivot. Its target list starts empty.
        GameObject pivot = new GameObject("CameraPivot", typeof(AutoCameraPosition));
        pivot.GetComponent<AutoCameraPosition>()._cameraTargets = new List<GameObject>();
        Cam("Main Camera", pivot.transform, true).orthographicSize = 6f;
        // The UI camera is left untagged, so the main camera stays the only MainCamera in the
        // scene.
        Camera ui = Cam("UICamera", null, false);
        ui.orthographic = true;

        Transform canvas = Make("Canvas_UI", null, typeof(RectTransform)).transform;
        foreach (string side in new[] { "my", "enemy" })
        {
            Img(side + "Stamina", canvas, "gauge");
            Img(side + "AttackCapacity", canvas, "gauge");
            // Each side's charge highlight has its own half-second clip on an AudioSource.
            Make(side + "AttackCapacity_Highlight", canvas, typeof(Image), typeof(AudioSource)).GetComponent<AudioSource>().clip = Clip("ChargedSE", 0.5f);
        }
        Label("YOU", canvas, "YOU");
        Label("EnemyName", canvas, "");
        GameObject pointer = Make("PlayerPointer", Make("Canvas_Pointer", null, typeof(RectTransform)).transform, typeof(RectTransform), typeof(Image));

        new GameObject("InputCtrl", typeof(InputCtrl));
        new GameObject("TimeCtrl", typeof(TimeCtrl));
        // The box is 10 by 1 by 10 and centred at y = -0.5, so its top face lies at y = 0. The tag
        // and layer mark it as where a top can be dropped.
        GameObject stage = new GameObject("Stage", typeof(BoxCollider)) { tag = "Stage", layer = DropLayer };
        stage.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
        stage.GetComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);
        // The trigger spans 14 by 6 by 14 around the origin, reaching 7 units to each side against
        // the stage's 5. The exit command sends OnTriggerExit to it.
        BoxCollider limit = new GameObject("AreaLimit", typeof(BoxCollider), typeof(AreaLimit)).GetComponent<BoxCollider>();
        limit.isTrigger = true;
        limit.size = new Vector3(14, 6, 14);
        GameObject drop = new GameObject("DropPoint", typeof(LineRenderer), typeof(DropPointCtrl));
        // The aiming line always has two points.
        drop.GetComponent<LineRenderer>().positionCount = 2;
        // layerMask is set through reflection, and the int 256 is cast to LayerMask.
        Set(drop.GetComponent<DropPointCtrl>(), "layerMask", (LayerMask)(1 << DropLayer));
        Make("Projector", drop.transform);
        GameObject start = Make("StartCanvas", null, typeof(RectTransform));
        Label("Message", start.transform, "Tap the stage to drop your top, drag to aim");

        GameCtrl game = new GameObject("GameCtrl", typeof(GameCtrl)).GetComponent<GameCtrl>();
        game._partsList = _partsList;
        game._uiCamera = ui;
        game._uiCanvas = canvas.gameObject;
        game._playerSpinnerPointer = (RectTransform)pointer.transform;
        game._startPositionSettingCanvas = start;
        game._resultCanvasPrefab = _battleResult;
        game._dropPointProjector = drop;
        game._battleBGM = Clip("BattleBGM", 90f);
        game._resultObject = _resultObjects;
        game._resultJingle = new[] { Clip("VictoryJingle", 3f), Clip("LoseJingle", 3f) };
        // The camera starts at z = -10 under a pivot tilted 90 degrees, and plays at z = -9 with a
        // 45 degree tilt.
        game._mainCameraStartPosition = new Vector3(0, 0, -10);
        game._mainCameraPlayPosition = new Vector3(0, 0, -9);
        game._mainCameraPivotStartAngle = new Vector3(90, 0, 0);
        game._mainCameraPivotPlayAngle = new Vector3(45, 0, 0);
    }

    static void GachaScene()
    {
        Cam("Main Camera", null, true);
        Transform canvas = Make("Canvas_UI", null, typeof(RectTransform)).transform;
        GachaCtrl gacha = new GameObject("GachaCtrl", typeof(GachaCtrl)).GetComponent<GachaCtrl>();
        // The cost of 500 goes into a field set through reflection, as are the ticket text below
        // it.
        Set(gacha, "_gachaCost", 500);
        gacha._gachaCostText = Label("CostText", canvas, "");
        Set(gacha, "_gachaTicketNumText", Label("PointText", canvas, ""));
        gacha._myGachaList = _gachaList;
        gacha._gachaButton = Btn("GachaButton", canvas, gacha, "DoGacha");
        // The tab arguments 0, 1 and 2 mean bumper, body and shaft, the same order as
        // _partsPositions.
        Btn("BumperTab", canvas, gacha, "ChangeGachaType", 0);
        Btn("BodyTab", canvas, gacha, "ChangeGachaType", 1);
        Btn("ShaftTab", canvas, gacha, "ChangeGachaType", 2);
        gacha._gachaEffectHandle = new GameObject("GachaHandle", typeof(Animator));
        gacha._guard = new GameObject("Guard");
        gacha._partsPositions = new[] { "BumperPosition", "BodyPosition", "ShaftPosition" }.Select(n => new GameObject(n).transform).ToArray();
        gacha._resultCanvasPrefab = _gachaResult;
        new GameObject("SE", typeof(AudioSource));
    }

    static GameObject Part(string id, string name, string comment, int rank, float power, float critical, float defence, float stamina, float attackEnergy, float moveSpeed)
    {
        // Each part is a GameObject named by its id, and its thumbnail sprite is "thumb_" followed
        // by the id.
        PartsStats part = new GameObject(id, typeof(PartsStats)).GetComponent<PartsStats>();
        part._thumbnail = Sprite("thumb_" + id);
        part._partsID = id;
        part._name = name;
        part._comment = comment;
        part._partsRank = rank;
        part._power = power;
        part._critical = critical;
        part._defence = defence;
        part._stamina = stamina;
        part._attackEnergy = attackEnergy;
        part._moveSpeed = moveSpeed;
        return part.gameObject;
    }

    static GameObject Top(string name)
    {
        // The top prefab has a 1.1 mass rigidbody, a sphere collider and a looping two-second spin
        // sound.
        GameObject top = new GameObject(name, typeof(SpinnerStats), typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource), typeof(UnitGaugeCtrl));
        top.GetComponent<Rigidbody>().mass = 1.1f;
        top.GetComponent<AudioSource>().clip = Clip("SpinSE", 2f);
        top.GetComponent<AudioSource>().loop = true;
        Transform pivot = Make("Pivot", top.transform).transform;
        // The trail particle is set not to play on awake.
        Make("TrailParticle", top.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>().playOnAwake = false;
        // SpinnerAction is added after the Pivot and SpinAxis children exist, so both references
        // can be set at once.
        SpinnerAction action = top.AddComponent<SpinnerAction>();
        action._spinnerPivot = pivot;
        action._spinAxis = Make("SpinAxis", pivot).transform;
        return top;
    }

    static GameObject Enemy(string name, EnemySetting.BattleType type, int bumper, int body, int shaft, int plus, int bonus)
    {
        GameObject enemy = Top(name);
        EnemySetting setting = enemy.AddComponent<EnemySetting>();
        setting._type = type;
        setting._name = name;
        setting._myStats = enemy.GetComponent<SpinnerStats>();
        // The indices must fall inside the part lists, which hold three parts each. The one plus
        // level is given to all three parts.
        setting._bumper = _partsList._bumperList[bumper];
        setting._body = _partsList._bodyList[body];
        setting._shaft = _partsList._shaftList[shaft];
        setting._bumperPlus = plus;
        setting._bodyPlus = plus;
        setting._shaftPlus = plus;
        setting._battlePointBonus = bonus;
        EnemyAI ai = enemy.AddComponent<EnemyAI>();
        ai._attackAngle = 45f;
        ai._offenssiveActionAccuracy = 30f;
        ai._defenseAngle = 45f;
        ai._defencsiveActionAccuracy = 20f;
        // The two shoot positions mirror each other across x, with matching angles of +15 and -15.
        ai._shootPositionSettings = new List<EnemyAI.ShootPositionSettings>
        {
            new EnemyAI.ShootPositionSettings { _startPosition = new Vector3(3, 0, 4), _shootAngle = 15f, _shootPower = 2f },
            new EnemyAI.ShootPositionSettings { _startPosition = new Vector3(-3, 0, 4), _shootAngle = -15f, _shootPower = 2f },
        };
        return enemy;
    }

    static GameObject PartsButtonPrefab()
    {
        GameObject button = new GameObject("Button_PartsContent", typeof(RectTransform), typeof(Image), typeof(Button), typeof(PartsButton));
        PartsButton parts = button.GetComponent<PartsButton>();
        parts._activeCheck = Img("ActiveCheck", button.transform, "check").gameObject;
        parts._plusMark = Img("PlusMark", button.transform, "plus").gameObject;
        Label("Num", parts._plusMark.transform, "");
        // Clicking a parts button calls SetParts on its own PartsButton.
        button.GetComponent<Button>().onClick.AddPersistentListener(parts, "SetParts");
        return button;
    }

    static List<GachaList.GachaParts> Rates(List<GameObject> parts)
    {
        // The rates are paired with parts by position: 50, 30 and 20, which add up to 100. A list
        // of more than three parts would index past this array and throw.
        float[] rates = { 50f, 30f, 20f };
        return parts.Select((p, i) => new GachaList.GachaParts { _parts = p, _dropRate = rates[i] }).ToList();
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        // A null parent leaves the object at the root, where the roots that show and Find walk
        // begin.
        g.transform.SetParent(parent);
        return g;
    }

    static Camera Cam(string name, Transform parent, bool main)
    {
        GameObject g = Make(name, parent, typeof(Camera));
        if (main)
        {
            // Only cameras built as main get the MainCamera tag.
            g.tag = "MainCamera";
        }
        return g.GetComponent<Camera>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Img(string name, Transform parent, string sprite)
    {
        Image image = Make(name, parent, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        // A null name leaves the image without a sprite, so show prints "image none".
        image.sprite = sprite == null ? null : Sprite(sprite);
        return image;
    }

    static Button Btn(string name, Transform parent, UnityEngine.Object target, string method, params object[] arguments)
    {
        Button button = Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        button.onClick.AddPersistentListener(target, method, arguments);
        return button;
    }

    static ScrollRect Scroll(string name, Transform parent)
    {
        ScrollRect scroll = Make(name, parent, typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
        scroll.content = (RectTransform)Make("Content", scroll.transform, typeof(RectTransform)).transform;
        return scroll;
    }

    static Sprite Sprite(string name)
    {
        // The sprite carries only a name, which is what Describe prints.
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Clips are mono at 44100 samples a second, and the sample count is truncated: 0.5 s gives
        // 22050 samples. The clip length then equals the seconds given, which is how long
        // PlayJingleCoroutine waits.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    /// <summary>Sets a serialized field, private ones too, as a scene file would.</summary>
    static void Set(object target, string field, object value)
    {
        // The field is looked up on the target's runtime type, public or not. A name that is not
        // found makes GetField return null, and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
