/*
 * Builds each scene's object tree in code. Build picks a builder by scene name, and each builder
 * creates GameObjects through Obj, Label and Btn, adds the scripts, fills their fields and hooks
 * button listeners to their methods. Canvas, Actor, MainBody, Popup and the other helpers are
 * shared by the builders, and they nest new objects under the parent they are given, so later
 * lookups by name, such as Find, follow the tree built here. Each Animator starts with the open
 * bool set by Anim. ClipEvent stands in for clip events: it watches that bool and sends a message
 * a set time after the bool flips.
 */
using System;
using System.Linq;
using Anima2D;
using Lanredor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the scenes: builds each scene's objects and wires their fields and buttons
/// as the scene files would.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Splash makes one AudioSource child per name under SoundManager, in this order, and names
    /// each child after its entry.
    /// </summary>
    public static readonly string[] Sounds = { "Click_Interface", "Click_Forbiden", "Click_Choiceser", "Click_Next", "Clock", "Phone", "Calling", "Door" };

    /// <summary>
    /// The exact names are checked first, so scene_test gets the bench and not the story; every
    /// other name starting with scene_ gets the story. Any other name builds nothing, and a null
    /// name passes the equality checks but throws at StartsWith.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "Splash") Splash();
        else if (scene == "MainMenu") MainMenu();
        else if (scene == "EndMenu") EndMenu();
        else if (scene == "scene_test") Bench();
        else if (scene.StartsWith("scene_")) Story();
    }

    static void Splash()
    {
        // Obj returns the GameObject, so GetComponent fetches the Starter it just added; the
        // logo's SplashLoader is then pointed at that Starter.
        var starter = Obj("Starter", null, typeof(Starter)).GetComponent<Starter>();
        var logo = Obj("Logo", null, typeof(SplashLoader), typeof(Animator));
        logo.GetComponent<SplashLoader>().started = starter;
        // No parameter is given, so ClipEvent sends AnimationFinished to the logo one second after
        // the logo is enabled instead of waiting for a bool change.
        Clip(logo, null, false, "AnimationFinished", 1f);

        // One root object carries the settings, ads, notification, language and log components
        // together. The two fonts are set on LanguageManager right after it is added, and its
        // Start, which loads the captions, runs later.
        var settings = Obj("GeneralSettings", null, typeof(GeneralSettings), typeof(RewardAndInterstitialAds),
            typeof(NotificationLogic), typeof(LanguageManager), typeof(LogCollector));
        var languages = settings.GetComponent<LanguageManager>();
        languages.latinFont = new Font("Latin");
        languages.arabicFont = new Font("Arabic");

        // The sound children are made before SoundManager is added, so they already exist under
        // the object when that component is created.
        var sound = Obj("SoundManager", null);
        foreach (string name in Sounds) Obj(name, sound.transform, typeof(AudioSource));
        sound.AddComponent<SoundManager>();
    }

    static void MainMenu()
    {
        // Canvas also adds MenuManager and ScenaControler; both are fetched here for the popups
        // and menus below.
        var canvas = Canvas();
        var menu = canvas.GetComponent<MenuManager>();
        var scena = canvas.GetComponent<ScenaControler>();

        var title = Obj("MainMenu", canvas.transform);
        var mainMenu = title.AddComponent<Language_MainMenu>();
        mainMenu.removeAds = Label("RemoveAds", title.transform);
        mainMenu.restore = Label("Restore", title.transform);
        mainMenu.mainTitle = Label("MainTitle", title.transform);
        mainMenu.subTitle = Label("SubTitle", title.transform);

        var chapters = Obj("Chapters", canvas.transform);
        // The three thumbnails form one array that every chapter item shares.
        Sprite[] thumbs = { new Sprite { name = "Chapter1" }, new Sprite { name = "Chapter2" }, new Sprite { name = "Chapter3" } };
        // There is one item per chapter, numbered from 1, so the names run from Chapter1 up to
        // Chapter plus noOfChapters. With zero chapters the holder stays empty.
        for (int i = 1; i <= GeneralSettings.noOfChapters; i++)
        {
            var item = Obj("Chapter" + i, chapters.transform, typeof(Button));
            item.AddComponent<ScrolItemChapter>().spriteChapterThumb = thumbs;
            var image = Obj("Image", item.transform, typeof(Image));
            Label("ChapterName", image.transform);
            Label("No", image.transform);
            Obj("Chapter_Img", item.transform, typeof(Image));
            var chapter = Obj("Chapter", item.transform);
            Obj("Image", chapter.transform, typeof(Image));
            Label("Text", chapter.transform);
            Obj("ImgLock", item.transform, typeof(Image));
            var slider = Obj("Slider", item.transform, typeof(Slider));
            // The slider only shows a value; with interaction off, the player cannot drag it.
            slider.GetComponent<Slider>().interactable = false;
            Label("TextTime", slider.transform);
        }

        var options = Obj("Options", canvas.transform);
        var controller = options.AddComponent<AplicationOptionController>();
        var optionTexts = options.AddComponent<Language_Options>();
        optionTexts.settings = Label("Settings", options.transform);
        optionTexts.chooseLang = Label("ChooseLanguage", options.transform);
        controller.btnLanguageHolder = Obj("Languages", options.transform).transform;
        // language is declared inside the loop body, so each listener captures its own button and
        // passes that button's object to SetLanguage.
        foreach (string code in new[] { "_us", "_ar" })
        {
            // Btn gets no listener here because the listener below needs the button that Btn
            // returns.
            Button language = Btn(code, controller.btnLanguageHolder, code == "_us" ? "English" : "Arabic", null);
            language.onClick.AddListener(() => controller.SetLanguage(language.gameObject));
        }
        // GetComponentInChildren finds the Text label that Btn put under the button. That label's
        // parent is the Sound button itself, which receives the Image the controller keeps.
        optionTexts.sound = Btn("Sound", options.transform, "", controller.SetSound).GetComponentInChildren<Text>();
        controller.soundButton = optionTexts.sound.transform.parent.gameObject.AddComponent<Image>();
        optionTexts.soundOn = Label("SoundOn", options.transform, "On").gameObject;
        optionTexts.soundOff = Label("SoundOff", options.transform, "Off").gameObject;
        optionTexts.rate = Btn("Rate", options.transform, "", controller.RateApp).GetComponentInChildren<Text>();
        optionTexts.support = Label("Support", options.transform);

        var insertName = Popup("InsertName", canvas.transform, menu);
        var insertTexts = insertName.AddComponent<Language_InsertName>();
        insertTexts.insertName = Label("InsertName", insertName.transform);
        var field = Obj("Name", insertName.transform, typeof(InputField)).GetComponent<InputField>();
        // One Text serves three roles through chained assignment: the input field's display, the
        // controller's name source and the screen's player caption.
        field.textComponent = controller.inputName = insertTexts.player = Label("Text", field.transform);
        // SetName reads the field's Text before the popup is closed.
        Btn("Ok", insertName.transform, "OK", () => { controller.SetName(controller.inputName); Close(insertName, menu); });
        optionTexts.setName = Btn("SetName", options.transform, "", () => Open(insertName, menu)).GetComponentInChildren<Text>();

        var quit = Popup("AreYouSure", canvas.transform, menu);
        var quitTexts = quit.AddComponent<Language_AreYouSure>();
        quitTexts.areYouSure = Label("Question", quit.transform);
        quitTexts.yes = Btn("Yes", quit.transform, "", Application.Quit).GetComponentInChildren<Text>();
        quitTexts.no = Btn("No", quit.transform, "", () => Close(quit, menu)).GetComponentInChildren<Text>();
        // Each popup is reached only through a button that calls Open, and its own buttons call
        // Close.
        Btn("Quit", canvas.transform, "Quit", () => Open(quit, menu));

        var complete = Popup("YouNeedToComplete", canvas.transform, menu);
        complete.AddComponent<Language_YouNeedToComplete>().youNeedToComplete = Label("Text", complete.transform);
        Btn("Close", complete.transform, "Close", () => Close(complete, menu));

        var start = Popup("StartLanguage", canvas.transform, menu);
        start.AddComponent<Language_StartLanguage>().chooseLanguage = Label("Text", start.transform);
        // This loop must come after the options, because it walks the language buttons made there.
        // For each button it copies the caption (English or Arabic) and clicks that original
        // button, so SetLanguage runs just as it does from the options screen; then it closes the
        // popup.
        foreach (Transform language in controller.btnLanguageHolder)
        {
            Button button = language.GetComponent<Button>();
            Btn(language.name, start.transform, button.GetComponentInChildren<Text>().text, () => { button.onClick.Invoke(); Close(start, menu); });
        }

        var inAppMenu = Obj("InAppMenu", canvas.transform);
        // InAppMenu starts closed, and the purchase button under it starts inactive.
        Anim(inAppMenu, false);
        var inApp = Obj("InAppButton", inAppMenu.transform, typeof(InAppButton));
        inApp.SetActive(false);
        var purchase = inApp.GetComponent<InAppButton>();
        purchase.time = Label("Time", inApp.transform);
        purchase.slider = Obj("Slider", inApp.transform, typeof(Slider)).GetComponent<Slider>();
        purchase.slider.interactable = false;
        purchase.bgImage = Obj("Background", inApp.transform, typeof(Image)).GetComponent<Image>();
        purchase.chapterImage = Obj("ChapterImage", inApp.transform, typeof(Image)).GetComponent<Image>();
        // Closing plays the stop animation on InAppMenu's animator, not on the button's, and then
        // hides the button.
        Btn("Close", inApp.transform, "Close", () => { menu.PlayStopSingleAnimaton(inAppMenu.GetComponent<Animator>()); inApp.SetActive(false); });
    }

    static void Story()
    {
        var canvas = Canvas();
        var menu = canvas.GetComponent<MenuManager>();
        // Canvas builds a child named Panel, which Find returns here; the talk objects, covers and
        // pickers all go under it.
        var panel = canvas.transform.Find("Panel");

        var bgPanel = Obj("BGPanel", canvas.transform);
        bgPanel.transform.SetAsLastSibling();
        var bgAnimator = Anim(bgPanel, false);
        // Prologue becomes layer 1, after Base Layer. Each trigger moves layer 0 to its state:
        // SetTrigger("goLeftCenter") makes GetCurrentAnimatorStateInfo(0).IsName("Left") true.
        bgAnimator.layers.Add("Prologue");
        bgAnimator.transitions["goCenter"] = "Center";
        bgAnimator.transitions["goLeftCenter"] = "Left";
        bgAnimator.transitions["goRightCenter"] = "Right";
        var background = Obj("Background", bgPanel.transform).AddComponent<BackgroundController>();
        background.imageLeft = Obj("Left", background.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        background.imageRight = Obj("Right", background.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();

        var talk = Obj("Talk", panel);
        Anim(Obj("Darker", talk.transform), false);
        // The tag is the actor's spot: Center, Left or Right. The main actor's looks hang straight
        // under the actor here, unlike on the bench.
        var main = Actor("Main", "Center", talk.transform);
        MainBody(main, main.transform);
        Actor("Narator", "Center", talk.transform);
        Actor("Misty", "Left", talk.transform);
        // Find works because Actor makes HolderTexBox a direct child. The clock ends up at
        // Actor_Narator_Clock/HolderTexBox/Image/Shadow/Clock, with mala and velika under it.
        var clock = Obj("Clock", Obj("Shadow", Obj("Image", Actor("Narator_Clock", "Right", talk.transform).transform.Find("HolderTexBox")).transform).transform);
        Anim(clock, false);
        Obj("mala", clock.transform);
        Obj("velika", clock.transform);

        var textBox = Obj("TextBox", talk.transform).AddComponent<TextBox>();
        textBox.actorName = Label("Actor", textBox.transform);
        textBox.text = Label("Text", textBox.transform);
        textBox.btnNext = Btn("Next", textBox.transform, "Next", textBox.Next);

        // Each moment gets a hidden panel whose frame shows the moment's name, except
        // MomentWithText, which is left empty. Each close button hides only its own panel, because
        // shown is a new variable on each pass.
        foreach (string moment in new[] { "FoundPhoto", "FoundItem", "Unconscious", "Moment", "Moment2", "Moment3", "Moment4", "Moment5", "MomentShare", "MomentWithText" })
        {
            var shown = Obj(moment, talk.transform);
            Label("Text", Obj("Frame", shown.transform).transform, moment == "MomentWithText" ? "" : moment);
            Btn("Close", shown.transform, "Close", () => shown.SetActive(false));
            shown.SetActive(false);
        }

        // The four story components share one object. ActionManager's Awake fetches ActorManager
        // and StoryManager with GetComponent, so these components must stay together on it.
        var aplikacija = Obj("Aplikacija", null, typeof(StoryManager), typeof(ActorManager), typeof(ActionManager), typeof(Aplikacija));
        var story = aplikacija.GetComponent<StoryManager>();
        // StoryManager's references are filled in by hand, including the text box made above and
        // the cover, which starts inactive.
        story._menuManager = menu;
        story._actorManager = aplikacija.GetComponent<ActorManager>();
        story._actionManager = aplikacija.GetComponent<ActionManager>();
        story._textBox = textBox;
        story._blackCoverChoiceser = Obj("BlackCoverChoiceser", panel);
        story._blackCoverChoiceser.SetActive(false);
        story.listAnswerThumbs = Resources.LoadAll<Sprite>("Thumbs");

        story.choiceser = Obj("Choiceser", panel);
        Anim(story.choiceser, false);
        Label("Title", story.choiceser.transform);
        story.choiceserTextHolder = Obj("Holder", story.choiceser.transform);
        Obj("Frame", story.choiceser.transform);
        // There are exactly four answer slots. ToList runs the Select once, so the buttons are
        // made one time and the list holds those same objects.
        story.listBtnAnswers = Enumerable.Range(0, 4).Select(i => Btn("Answer" + i, story.choiceser.transform, "", null).gameObject).ToList();
        // Each listener plays the choice click and then passes its own answer object to
        // ChoseAnswer.
        foreach (GameObject answer in story.listBtnAnswers)
            answer.GetComponent<Button>().onClick.AddListener(() => { SoundManager.PlayClickChoiceser(); story.ChoseAnswer(answer); });
        story.choiceser.SetActive(false);

        var picker = story.choiceserHairClothes = Obj("ChoiceserCustomizationWithScroll", panel);
        Anim(picker, false);
        var header = Obj("HeaderImageHolder", picker.transform);
        foreach (string image in new[] { "ImageClothes", "ImageHair", "ImageMakeUp", "ImageCostume" })
            Obj(image, header.transform, typeof(Image));
        picker.AddComponent<ChoiceserCustomizationController>().arrowDown = Obj("ArrowDown", picker.transform);
        var scroll = Obj("ScrollRect", Obj("Mask", picker.transform).transform);
        var content = Obj("Content", scroll.transform);
        Obj("Scrollbar", scroll.transform, typeof(Scrollbar));
        // This follows the same pattern as the answers: four items inside the scroll content, each
        // sending itself to SelectAnswerHairClothes. Confirm then calls ConfirmChoseAnswer.
        story.listBtnAnswersHairClothes = Enumerable.Range(0, 4).Select(i =>
        {
            GameObject item = Btn("Item" + i, content.transform, "", null).gameObject;
            item.GetComponent<Button>().onClick.AddListener(() => story.SelectAnswerHairClothes(item));
            Obj("Thumb", item.transform, typeof(Image));
            Obj("Selection", item.transform, typeof(Image));
            return item;
        }).ToList();
        Btn("Confirm", picker.transform, "Confirm", story.ConfirmChoseAnswer);
        picker.SetActive(false);
    }

    static void EndMenu()
    {
        var canvas = Canvas();
        var screen = Obj("EndMenu", canvas.transform);
        var texts = screen.AddComponent<Language_EndMenu>();
        texts.end = Label("End", screen.transform);
        texts.moreGames = Label("MoreGames", screen.transform);
        texts.watchVideo = Label("WatchVideo", screen.transform);
        // NativeShare is added to the screen and given its message before its Share method is
        // hooked to the button.
        var share = screen.AddComponent<NativeShare>();
        share.ShareMessage = "I solved a case!";
        screen.AddComponent<Language_PopUpShare>().btnShare = Btn("Share", screen.transform, "Share", share.Share).GetComponentInChildren<Text>();
        // Canvas added ScenaControler, so the Home button reaches GoToHomeAfterAnim on it.
        Btn("Home", screen.transform, "Home", canvas.GetComponent<ScenaControler>().GoToHomeAfterAnim);
    }

    /// <summary>
    /// The emotion test bench: the main actor, the character and emotion pickers, talk, natural and
    /// the look buttons, one slider a state in each layer group, and the export of the weights.
    /// </summary>
    static void Bench()
    {
        var root = Obj("Bench", null);
        var bench = root.AddComponent<ScriptForTesting>();
        var character = Obj("Main", root.transform);
        // Anim must run before MainBody, because MainBody reads the actor's Animator.
        Anim(character, true);
        // On the bench, the looks go under Main/CharacterHolder/SpriteMeshes.
        MainBody(character, Obj("SpriteMeshes", Obj("CharacterHolder", character.transform).transform).transform);
        bench.characters = new[] { character };
        // The only character is Main, so the first dropdown lists one name. The emotion dropdown
        // lists every ActorEmotion name except Idle.
        bench.dropdownCharacter = Choice("Character", root.transform, bench.characters.Select(c => c.name), bench.ChangeCharacter);
        bench.dropdownEmotion = Choice("Emotion", root.transform,
            Enum.GetNames(typeof(GlobalEnum.ActorEmotion)).Where(e => e != "Idle"), bench.ChangeEmotion);
        bench.talkToggle = Obj("Talk", root.transform, typeof(Toggle)).GetComponent<Toggle>();
        // The toggle's value is ignored; each change just calls Talk.
        bench.talkToggle.onValueChanged.AddListener(on => bench.Talk());
        Btn("Natural", root.transform, "Natural", bench.Natural);
        Btn("Clothes", root.transform, "Clothes", bench.ChangeClothes);
        Btn("Head", root.transform, "Head", bench.ChangeHead);
        Btn("Hair", root.transform, "Hair", bench.ChangeHair);
        bench.clothesCounter = Label("ClothesCounter", root.transform, "0");
        bench.headCounter = Label("HeadCounter", root.transform, "0");
        bench.hairCounter = Label("HairCounter", root.transform, "0");

        // states and parts form a 5 by 8 grid. Group p holds one slider per state, named like
        // "Mouth Joy", and each slider's listener calls changes[p] with its state name: moving
        // "Eyes Anger" calls ChangeLayerWeightEyes("Anger").
        string[] states = { "Neutral", "Joy", "Sadness", "Sadness_2", "Anger", "Surprise", "Fear", "Disgust" };
        string[] parts = { "Body", "Brows", "Eyes", "Mouth", "All" };
        Action<string>[] changes = { bench.ChangeLayerWeightBody, bench.ChangeLayerWeightBrows, bench.ChangeLayerWeightEyes, bench.ChangeLayerWeightMouth, bench.ChangeLayerWeightAll };
        Slider[][] groups = parts.Select((part, p) =>
        {
            var group = Obj(part + "EmoLayers", root.transform).transform;
            return states.Select(state =>
            {
                var holder = Obj(state, group).transform;
                var slider = Obj(part + " " + state, holder, typeof(Slider)).GetComponent<Slider>();
                // Body, brows and eyes have no Sadness_2 layer: there that slider only mirrors Sadness.
                if (state != "Sadness_2" || part == "Mouth" || part == "All")
                    slider.onValueChanged.AddListener(value => changes[p](state));
                Obj("Background", holder);
                Label(part + " " + state, holder, "0");
                return slider;
            }).ToArray();
        }).ToArray();
        // A column takes one state across the first four groups (Body, Brows, Eyes and Mouth),
        // while the All group is kept apart as allSliders. Column(3) gives the four Sadness_2
        // sliders.
        Slider[] Column(int state) => groups.Take(4).Select(g => g[state]).ToArray();
        bench.neutralSliders = Column(0); bench.joySliders = Column(1); bench.sadnessSliders = Column(2); bench.sadness2Sliders = Column(3);
        bench.angerSliders = Column(4); bench.surpriseSliders = Column(5); bench.fearSliders = Column(6); bench.disgustSliders = Column(7);
        bench.allSliders = groups[4];

        bench.emotionNameInput = Obj("EmotionName", root.transform, typeof(InputField)).GetComponent<InputField>();
        bench.emotionNameInput.textComponent = Label("Text", bench.emotionNameInput.transform);
        // The name field's Text is linked before the Save button, which calls SaveValuesToFile.
        Btn("Save", root.transform, "Save", bench.SaveValuesToFile);
    }

    /// <summary>A dropdown showing its first option, that calls onChange when another is picked.</summary>
    static Dropdown Choice(string name, Transform parent, System.Collections.Generic.IEnumerable<string> options, UnityAction onChange)
    {
        var dropdown = Obj(name, parent, typeof(Dropdown)).GetComponent<Dropdown>();
        dropdown.options.AddRange(options.Select(o => new Dropdown.OptionData(o)));
        // The caption starts as the first option, so an empty options list throws here.
        dropdown.captionText = Label(name, dropdown.transform, dropdown.options[0].text);
        // The picked index is dropped, so onChange has to read the dropdown itself.
        dropdown.onValueChanged.AddListener(index => onChange());
        return dropdown;
    }

    /// <summary>"Canvas" with its menus and the transition cover, whose closing clip calls GoToNextScene.</summary>
    static GameObject Canvas()
    {
        var canvas = Obj("Canvas", null, typeof(MenuManager), typeof(ScenaControler));
        // TransitionCover sits under Canvas/Panel, together with an AudioSource and an
        // AnimationEventController.
        var cover = Obj("TransitionCover", Obj("Panel", canvas.transform).transform, typeof(AudioSource), typeof(AnimationEventController));
        Anim(cover, true);
        // The cover starts open. ClipEvent sends GoToNextScene half a second after IsOpen turns
        // false.
        Clip(cover, "IsOpen", false, "GoToNextScene", 0.5f);
        return canvas;
    }

    static GameObject Actor(string name, string tag, Transform talk)
    {
        // Actors are named Actor_ plus the given name, such as Actor_Misty, and carry an
        // AnimationEventController.
        var actor = Obj("Actor_" + name, talk, typeof(AnimationEventController));
        actor.tag = tag;
        Anim(actor, false);
        // Actors start closed. 0.3 seconds after IsOpen turns true, ActorFinishRightToLeft is sent
        // to the actor.
        Clip(actor, "IsOpen", true, "ActorFinishRightToLeft", 0.3f);
        Obj("PositionTexBox", Obj("HolderTexBox", actor.transform).transform);
        return actor;
    }

    /// <summary>The main actor's animated parts, emotion layers and looks, with the looks under the given holder.</summary>
    static ActorControl MainBody(GameObject actor, Transform looks)
    {
        var control = actor.AddComponent<ActorControl>();
        // Talk and StraightEyes become layers 1 and 2 of the actor's own Animator, which the
        // caller must already have added.
        actor.GetComponent<Animator>().layers.AddRange(new[] { "Talk", "StraightEyes" });
        // Each part gets its own Animator, with layers following Base Layer in the listed order.
        // So animBody's Joy is layer 2 and animMouth's Sadness_2 is layer 9. Only the mouth has
        // Sadness_2, and the eyes and brows also have Sarcasm.
        control.animBody = Part(actor, "Body", "Neutral", "Joy", "Sadness", "Anger", "Surprise", "Fear", "Disgust", "Breathing");
        control.animEyes = Part(actor, "Eyes", "Neutral_EyeMovement", "Sadness_EyeMovement", "Focused_EyeMovement",
            "Neutral", "Joy", "Sadness", "Anger", "Surprise", "Fear", "Disgust", "Sarcasm", "Blinking");
        control.animBrows = Part(actor, "Brows", "Neutral", "Joy", "Sadness", "Anger", "Surprise", "Fear", "Disgust", "Sarcasm");
        control.animMouth = Part(actor, "Mouth", "A", "E", "O", "U", "M",
            "Neutral", "Joy", "Sadness", "Sadness_2", "Anger", "Surprise", "Fear", "Disgust");
        control.clothesRef = Look(looks, "Clothes");
        control.hairRef = Look(looks, "Hair");
        control.headRef = Look(looks, "Head");
        return control;
    }

    static Animator Part(GameObject actor, string name, params string[] layers)
    {
        // The part is always a child of the actor, never of the looks holder.
        var animator = Obj(name, actor.transform).AddComponent<Animator>();
        animator.layers.AddRange(layers);
        return animator;
    }

    /// <summary>A look part with one sprite mesh and eight styles of it.</summary>
    static SpriteMeshReferencer Look(Transform parent, string part)
    {
        var look = Obj(part, parent).AddComponent<SpriteMeshReferencer>();
        look.meshInstances = new[] { Obj(part + "Mesh", look.transform).AddComponent<SpriteMeshInstance>() };
        // Style i holds one SpriteMesh named part_i, so Hair gets Hair_0 to Hair_7. The single
        // mesh instance sits in a child named after the part plus Mesh.
        look.styles = Enumerable.Range(0, 8).Select(i => new SpriteMeshReferencer.Style { meshes = new[] { new SpriteMesh { name = part + "_" + i } } }).ToArray();
        return look;
    }

    static GameObject Popup(string name, Transform parent, MenuManager menu)
    {
        // Popups start with the open bool false and the object inactive; they appear only through
        // Open.
        var popup = Obj(name, parent);
        Anim(popup, false);
        popup.SetActive(false);
        return popup;
    }

    static void Open(GameObject popup, MenuManager menu)
    {
        // The popup is activated before the open animation is played on its animator.
        popup.SetActive(true);
        menu.PlayOpenSingleAnimaton(popup.GetComponent<Animator>());
    }

    static void Close(GameObject popup, MenuManager menu)
    {
        // This is the reverse order of Open: the stop animation first, then the object is
        // deactivated.
        menu.PlayStopSingleAnimaton(popup.GetComponent<Animator>());
        popup.SetActive(false);
    }

    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, the new object keeps its local position, rotation and
        // scale under the parent. A null parent leaves it at the scene root.
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Obj(name, parent, typeof(Text)).GetComponent<Text>();
        // Text defaults to empty; callers that fill it later keep the returned component.
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, string label, UnityAction onClick)
    {
        var button = Obj(name, parent, typeof(Button)).GetComponent<Button>();
        // Every button gets a child Text named Text, which the builders find with
        // GetComponentInChildren. A null onClick leaves the button with no listener, so callers
        // can add one that needs the button itself.
        Label("Text", button.transform, label);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Animator Anim(GameObject go, bool open)
    {
        var animator = go.AddComponent<Animator>();
        // The starting open state goes into the bool keyed by MenuManager.anim_isOpen.
        animator.SetBool(MenuManager.anim_isOpen, open);
        return animator;
    }

    static void Clip(GameObject go, string parameter, bool value, string message, float length)
    {
        // When ClipEvent has a parameter it reads the Animator on the same object, so Anim must
        // have been called on that object first.
        var clip = go.AddComponent<ClipEvent>();
        clip.parameter = parameter;
        clip.value = value;
        clip.message = message;
        clip.length = length;
    }
}

/// <summary>
/// Fires the event a clip would: when the animator's parameter turns to the value (with no parameter,
/// when the clip starts), the message goes to the object after the clip's length.
/// </summary>
public class ClipEvent : MonoBehaviour
{
    /// <summary>
    /// A null parameter means fire once on enable instead of watching a bool.
    /// </summary>
    public string parameter;
    public bool value;
    public string message;
    public float length;
    /// <summary>
    /// This holds the bool's value on the previous frame, so only a change into value fires, not
    /// every frame the bool holds it.
    /// </summary>
    bool last;

    void OnEnable()
    {
        // The starting value is recorded, so an object that is already at value does not fire on
        // enable.
        if (parameter == null) Invoke("Fire", length);
        else last = GetComponent<Animator>().GetBool(parameter);
    }

    void Update()
    {
        if (parameter == null) return;
        bool now = GetComponent<Animator>().GetBool(parameter);
        // Example: the cover watches IsOpen for false. Frames of true, true, false fire once, 0.5
        // s after the false, and further false frames stay quiet until IsOpen goes true and back
        // again.
        if (now == value && last != value) Invoke("Fire", length);
        last = now;
    }

    /// <summary>
    /// Invoke finds Fire by its name. SendMessage calls the message on every script of this object
    /// and, by default, logs an error when none has it.
    /// </summary>
    void Fire() => SendMessage(message);
}
