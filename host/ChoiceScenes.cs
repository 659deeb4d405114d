// The picture-choice quiz ("ChoiceScene": set choice, set editor and play; "EndScene"), built in code as the
// scene files would load them.
using System.Linq;
using Choice;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using static SceneKit;

/// <summary>
/// Builds the picture-choice quiz's two scenes in code, with one builder per scene name. Choice
/// creates the camera and sounds, then the play canvas and the set editor on the edit canvas. It
/// goes on to the question sounds, the four-choice editor with its picture picker, the play-set
/// dropdown, the six play cards and the record screen. End builds the end canvas with its dwell
/// buttons, set dropdown, pie chart and records. Many components are handed the same objects, such
/// as the "Select" source se, the question-panel parent and the play-card parent, so an index or
/// parent changed in one place must match everywhere it is shared.
/// </summary>
public static class ChoiceScenes
{
    /// <summary>
    /// Only passes each builder as a delegate; neither Choice nor End runs here.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("ChoiceScene", Choice);
        SceneManager.Register("EndScene", End);
    }

    /// <summary>
    /// The caption Text and icon Image are created as children and assigned to captionText and
    /// captionImage, so a component that fills this dropdown's options finds both parts already
    /// set.
    /// </summary>
    static Dropdown Drop(string name, GameObject parent)
    {
        var d = Add<Dropdown>(name, parent);
        d.captionText = Add<Text>("Label", d.gameObject);
        d.captionImage = Add<Image>("Icon", d.gameObject);
        return d;
    }
    /// <summary>
    /// A 1×1 texture wrapped in a 1×1 sprite with its pivot at zero; only the texture's name tells
    /// the movie icon from the audio icon.
    /// </summary>
    static Sprite Icon(string name) { return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero); }

    // Built in the order the scripts must start in: the editor (its Save_Process_Class loads the set file
    // that the play reads), the play-set choice, the card helpers, the play.
    static void Choice()
    {
        Obj("Main Camera", null, typeof(Camera));
        // se is the one "Select" source that this builder hands on, to the title keys and to
        // several editor components below.
        var se = Sound(Obj("SE_AudioObject"), "Select");
        Sound(Obj("SEAudio"), "Select");
        // The third "Select" source is only tagged "SEObject"; no component here is given a
        // reference to it.
        Sound(Obj("SE"), "Select").gameObject.tag = "SEObject";
        var play = Canvas("PlayCanvas").gameObject;
        EyeButton(play);
        // The title's keys: T back to the title, P the shortcut panel, Esc quits.
        Obj("TitleKeys").AddComponent<Title_key_command>()
            .Set("Decision_SE", se).Set("Shortcut_Canvas", Canvas("ShortcutCanvas")).Set("Option_Canvas", Canvas("ConfigCanvas", null, false));

        // The set editor, on the edit canvas that GameManager opens and closes.
        var edit = Canvas("EditCanvas");
        var e = edit.gameObject;
        // GameManager gets its own AudioSource and a one-second "Button" clip. Its open button is
        // placed on the play canvas and its close button on the edit canvas.
        Obj("GameManager", null, typeof(AudioSource)).AddComponent<GameManager>().Set("Edit_Canvas", edit).Set("ButtonSE", new AudioClip { name = "Button", length = 1 })
            .Set("Edit_OpenButton", Button("EditOpenButton", play)).Set("Edit_CloseButton", Button("EditCloseButton", e));
        var panels = Obj("QuestionPanels", e);
        // Ten question panels, each of which holds six card slots.
        for (int q = 0; q < 10; q++)
        {
            var p = Obj("Question" + q, panels, typeof(Image), typeof(Button));
            var c = p.AddComponent<QuestionPanelCotroller>();
            // Slot n fills index n of the controller's six arrays, so index n in any of them
            // refers to the same card. The arrays are written by index and never created here, so
            // QuestionPanelCotroller must already hold arrays of at least six entries.
            for (int n = 0; n < 6; n++)
            {
                c.CheckBox_Select[n] = Button("Select" + n, p);
                // Each check mark is a child of its button; the same pattern repeats for the
                // answer buttons.
                c.Check_Selectable[n] = Obj("Check", c.CheckBox_Select[n].gameObject);
                c.CheckBox_Answer[n] = Button("Answer" + n, p);
                c.Check_Answer[n] = Obj("Check", c.CheckBox_Answer[n].gameObject);
                c.Dropdowns_Card[n] = Drop("Card" + n, p);
                c.Textbox[n] = Add<InputField>("Caption" + n, p);
            }
            c.Question_Textbox = Add<InputField>("QuestionText", p);
        }
        var display = Obj("Display", e);
        // Six preview cards, 160×120 each, one for each card slot of a panel, with a RawImage, a
        // VideoPlayer, an Outline and a TMP caption.
        for (int n = 0; n < 6; n++)
        {
            var card = Obj("Preview" + n, display, typeof(RawImage), typeof(VideoPlayer), typeof(Outline));
            card.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 120);
            Add<TextMeshProUGUI>("Caption", card);
        }
        // The question counter gets its text, its down and up buttons, and the parent of the ten
        // panels.
        Obj("QuestionNumber", e).AddComponent<Manager_QuestionNumber>().Set("Text_QuestionNumber", Add<TextMeshProUGUI>("Count", e))
            .Set("Button_DownNumber", Button("QuestionDown", e)).Set("Button_UpNumber", Button("QuestionUp", e))
            .Set("Parent_QuestionPanel", panels).Set("se_Button", new AudioClip { name = "Button" });
        Obj("SaveProcess", e).AddComponent<Save_Process_Class>();
        // Options gets its own AudioSource as well as se, and the two named icons from Icon.
        Obj("Options", e, typeof(AudioSource)).AddComponent<Dropdown_Option>().Set("SE_AudioSouce", se).Set("Parent_Panel", panels)
            .Set("Movie_Icon", Icon("Movie")).Set("Audio_Icon", Icon("Audio"));
        Obj("Selectables", e).AddComponent<Save_Selectable>().Set("Parent_QuestionPanel", panels).Set("Display", display)
            .Set("se_Change", new AudioClip { name = "Change" });
        Obj("Captions", e).AddComponent<OptiontextManager>().Set("Parent_Panel", panels);
        Obj("QuestionTexts", e).AddComponent<QuestionTextController>().Set("parent_PanelObject", panels);
        // One button each for the 2-, 4- and 6-card layouts, all working on the same panels'
        // parent.
        Obj("CardNumber", e).AddComponent<CardNumberController>().Set("Palent_QuestionPanel", panels)
            .Set("button_2Panel", Button("Cards2", e)).Set("button_4Panel", Button("Cards4", e)).Set("button_6Panel", Button("Cards6", e));
        // Preview gets se, the panels, the six preview cards, a 2×1 texture named "Audio" and the
        // question text.
        Obj("Preview", e, typeof(AudioSource)).AddComponent<Preview_Controller>().Set("AudioSouce_SE", se).Set("Parent_Panel", panels)
            .Set("Display", display).Set("Audio_Card", new Texture2D(2, 1) { name = "Audio" }).Set("questionText", Add<TextMeshProUGUI>("Question", e));
        Obj("SelectSet", e).AddComponent<Select_SET>().Set("Number_Display", Add<TextMeshProUGUI>("SetNumber", e))
            .Set("DownButton", Button("SetDown", e)).Set("UpButton", Button("SetUp", e)).Set("audioSource", se);
        Obj("Panels", e).AddComponent<DisplayController>().Set("Parent_Object", panels);
        // Two Answer_CheckBox objects, with Card_Number 0 and 1, each paired with its own icon
        // object.
        for (int n = 0; n < 2; n++)
            Obj("AnswerIcon" + n, e).AddComponent<Answer_CheckBox>().Set("Card_Number", n).Set("CheckIcon", Obj("Icon" + n, e));
        Obj("Thumbnails", e).AddComponent<Create_Thumbnail>();

        // Question sounds.
        var sounds = Obj("Sounds", e, typeof(AudioSource));
        var soundDrops = new Dropdown[10];
        var listen = new Button[10];
        // Index q in soundDrops and in listen belongs to the same question, so the two arrays are
        // parallel.
        for (int q = 0; q < 10; q++) { soundDrops[q] = Drop("Sound" + q, sounds); listen[q] = Button("Listen" + q, sounds); }
        sounds.AddComponent<SaveProcess_Audio>().Set("sound_Dropdown", soundDrops).Set("Listen_Button", listen);
        Obj("SoundPlayer", null, typeof(AudioSource)).AddComponent<Audio_SetSound>();

        // The legacy four-choice editor and its picture picker.
        var legacy = Obj("LegacyEditor", e);
        var save = Drop("SaveTo", legacy);
        // Option 0 is "Set01" and option 1 is "Set02".
        save.AddOptions(new System.Collections.Generic.List<string> { "Set01", "Set02" });
        var m = legacy.AddComponent<Choice_Manager>();
        var cards = new Dropdown[40];
        var questions = new Dropdown[10];
        var texts = new InputField[10];
        // k is copied on each pass because a C# for-loop variable is shared by all iterations. If
        // the lambda captured n, every listener would see 40 once the loop ends. With k, card 7's
        // listener calls Select_Dropdown(7).
        for (int n = 0; n < 40; n++) { int k = n; cards[n] = Drop("Card" + n, legacy); cards[n].onValueChanged.AddListener(v => m.Select_Dropdown(k)); }
        for (int q = 0; q < 10; q++)
        {
            // The same per-pass copy, so question q's dropdown and text field both report q.
            int k = q;
            questions[q] = Drop("QuestionCard" + q, legacy);
            questions[q].onValueChanged.AddListener(v => m.Select_Answer(k));
            texts[q] = Add<InputField>("Text" + q, legacy);
            texts[q].onEndEdit.AddListener(s => m.Decision_Question_Text(k));
        }
        m.Set("CARD_dropdown", cards).Set("Question_DropDown", questions).Set("Save_Dropdown", save).Set("Question_TextBox", texts);
        save.onValueChanged.AddListener(v => m.Set_SaveFolderNum());
        var picker = Drop("Picker", legacy);
        // The picker's LoadImage is given CARD_Num 1 and its own RawImage; changing the picker
        // calls OnSelected.
        var pick = picker.gameObject.AddComponent<LoadImage>().Set("CARD_Num", 1).Set("rawImage", Add<RawImage>("PickerImage", legacy));
        picker.onValueChanged.AddListener(v => pick.OnSelected());

        // The play-set choice.
        var playSet = Add<TMP_Dropdown>("PlaySet", play);
        playSet.captionText = Add<TextMeshProUGUI>("Caption", playSet.gameObject);
        // The "00" format pads to two digits, so 1 gives "Set 01" and 10 gives "Set 10". Dropdown
        // index 0 is therefore Set 01.
        playSet.AddOptions(Enumerable.Range(1, 10).Select(n => "Set " + n.ToString("00")).ToList());
        var choice = Obj("PlaySetManager").AddComponent<PlaySetManager>().Set("dropdown", playSet).Set("SE_Select", new AudioClip { name = "Select" });
        playSet.onValueChanged.AddListener(v => choice.Select_PlaySet());

        // The play: six cards, each a frame, the shown media (outline, caption, dwell circle), dwell time and distance.
        var panel = Obj("Cards", play);
        var playCards = new GameObject[6];
        var captions = new Text[6];
        // Six play cards. Index i in playCards and in captions refers to the same card, and that
        // index order is shared with SetText and SetImage_PlayScene below.
        for (int i = 0; i < 6; i++)
        {
            var card = playCards[i] = Obj("Card" + i, panel, typeof(RectTransform), typeof(Move_On_Jugh));
            Obj("Frame", card, typeof(Image));
            var show = Obj("Show", card, typeof(RawImage), typeof(VideoPlayer), typeof(AudioSource));
            var outline = Obj("Outline", show, typeof(Image), typeof(Outline));
            captions[i] = Add<Text>("Caption", show);
            // SetTexture and Judge_Right sit on the same Show object and share its one outline.
            show.AddComponent<SetTexture>().Set("object_Outline", outline).Set("thisCard_Text", captions[i]);
            show.AddComponent<Judge_Right>().Set("Dwell_Circle", Add<Image>("Dwell", show)).Set("outline_Object", outline);
            Add<TextMeshProUGUI>("Time", card);
            Add<TextMeshProUGUI>("Distance", card);
            // CARD_Controller sits on the card root but is given the Show child's RawImage and
            // outline.
            card.AddComponent<CARD_Controller>().Set("card_Rawimage", show.GetComponent<RawImage>()).Set("outline_Object", outline);
        }
        var questionCard = Obj("QuestionCard", play, typeof(Image));
        var hide = Button("HideQuestion", play);
        Obj("Icon", hide.gameObject, typeof(Image));
        // GazeView is added to a prefab, with HM and Line images as its two canvases.
        var gaze = GameObject.Prefab("GazeView");
        var view = gaze.AddComponent<GazeView>();
        view.hm_canvas = Obj("HM", gaze, typeof(Image));
        view.line_canvas = Obj("Line", gaze, typeof(Image));
        // These right/wrong clips and sprites are shared. The clips go to both Audio_AnswerSE and
        // Answer_Controller, and ok and ng go to the record screen too.
        var right = new AudioClip { name = "Right" };
        var wrong = new AudioClip { name = "Wrong" };
        var ok = new Sprite { name = "Right" };
        var ng = new Sprite { name = "Wrong" };
        var answerSE = Sound(Obj("AnswerSE"), "Select");
        answerSE.gameObject.AddComponent<Audio_AnswerSE>().Set("SE_GetRight", right).Set("SE_GetNoRight", wrong);
        Obj("Answer").AddComponent<Answer_Controller>().Set("Audio_SE", answerSE).Set("Right_SE", right).Set("Misstake_SE", wrong)
            .Set("image_Answer_Reaction", Add<Image>("Reaction", play)).Set("sprite_Right", ok).Set("sprite_Misstake", ng);
        // Selection_Record and AnswerManager are added together on one object, with no references
        // set.
        Obj("Record", null, typeof(Selection_Record), typeof(AnswerManager));
        Obj("Texts").AddComponent<SetText>().Set("Option_Texts", captions);
        // Set_CardNumber and Set_Cardproperty both work from the same card parent.
        Obj("PlayCardNumber").AddComponent<Set_CardNumber>().Set("Card_Parent", panel);
        Obj("CardProperty").AddComponent<Set_Cardproperty>().Set("Panrent", panel);
        // The play is given the six card roots, a 3×3 texture named "Audio", the set and question
        // texts, the hide button and the gaze prefab.
        Obj("Play").AddComponent<SetImage_PlayScene>().Set("card_Parents", playCards).Set("Audio_Texture", new Texture2D(3, 3) { name = "Audio" })
            .Set("Text_SetQuestion", Add<TextMeshProUGUI>("SetQuestion", play)).Set("Question_Text", Add<TextMeshProUGUI>("QuestionText", questionCard))
            .Set("HideQuestion_Button", hide).Set("gazeView_Object", gaze);

        // The record screen: one row per question (capture, right card, caption, mark, answers, time).
        var row = Prefab("Row", typeof(RectTransform));
        // Children are named after their type, so the two RawImages share one name and the three
        // TextMeshProUGUI do too. Only their order tells capture, right card, caption, mark,
        // answers and time apart.
        foreach (var part in new[] { typeof(RawImage), typeof(RawImage), typeof(TextMeshProUGUI), typeof(Image), typeof(TextMeshProUGUI), typeof(TextMeshProUGUI) })
            Obj(part.Name, row, part);
        var records = Canvas("RecordCanvas", null, false);
        // The record screen gets the row prefab, its list parent and the shared right/wrong
        // sprites.
        records.gameObject.AddComponent<Answer_Result_Display>().Set("Question_Chunk_Panel", row)
            .Set("parent_Object", Obj("List", records.gameObject, typeof(RectTransform))).Set("image_Right", ok).Set("image_missTake", ng);
        var goRecord = Button("GoRecord", play);
        // The record button starts hidden; ButtonController_Selection is given it along with the
        // record canvas.
        goRecord.gameObject.SetActive(false);
        var select = new AudioClip { name = "Select" };
        Obj("NextQuestion").AddComponent<NextQuestion>().Set("Button_NextQuestion", Button("NextQuestionButton", play))
            .Set("Panrent_Card", panel).Set("se_Button", select);
        Obj("Buttons").AddComponent<ButtonController_Selection>().Set("NextButton", Button("Next", play)).Set("BackButton", Button("Back", play))
            .Set("Parent_Card", panel).Set("button_GoSelectRecord", goRecord).Set("canvas_SelectRecord", records);
    }

    /// <summary>
    /// Builds the end scene: the canvas with its eye button, the SE and BGM sources, the three
    /// dwell buttons, the set dropdown, the pie chart, the panel and the records.
    /// </summary>
    static void End()
    {
        var canvas = Canvas("Canvas").gameObject;
        EyeButton(canvas);
        var audio = Obj("Audio");
        Sound(Obj("SE", audio), "Select");
        Sound(Obj("BGM", audio), "BGM");
        // This local function hides the static Choice builder inside End. The Choice(...) calls
        // below make dwell buttons (an Image, an EventTrigger, a text and a slider); they do not
        // build the quiz scene.
        GameObject Choice(string name)
        {
            var b = Obj(name, canvas, typeof(Image), typeof(EventTrigger));
            Add<TextMeshProUGUI>("Text", b);
            Add<Slider>("Slider", b);
            return b;
        }
        var sets = Add<TMP_Dropdown>("Sets", canvas);
        // Options are "1" to "10"; index 0 is "1". The same dropdown is shared with
        // EndPanelController.
        sets.AddOptions(Enumerable.Range(1, 10).Select(n => n.ToString()).ToList());
        var pie = Add<PieChart>("Pie", canvas);
        // Three Image segments, named Segment0 to Segment2, are created under the pie chart's own
        // object.
        pie.Set("segments", Enumerable.Range(0, 3).Select(i => Add<Image>("Segment" + i, pie.gameObject)).ToArray());
        Obj("PieValues").AddComponent<test>().Set("_pie", pie);
        // One clip serves as both the select and the direction sound.
        var select = new AudioClip { name = "Select" };
        Obj("End").AddComponent<Choicegame_EndScene>().Set("Button_Title", Choice("Title")).Set("Button_GoSet", Choice("GoSet"))
            .Set("Button_NextSet", Choice("NextSet")).Set("rate_Text", Add<TextMeshProUGUI>("Rate", canvas)).Set("set_Text", Add<TextMeshProUGUI>("Clear", canvas))
            .Set("Dropdown_Set", sets).Set("AudioObject", audio).Set("se_Select", select).Set("se_Direction", select);
        Obj("Panel", canvas).AddComponent<EndPanelController>().Set("now_Questionnumber", Add<TextMeshProUGUI>("PanelClear", canvas))
            .Set("text_SetNumber", Add<TextMeshProUGUI>("PanelGo", canvas)).Set("dropdown", sets).Set("set_NextButton", Add<TextMeshProUGUI>("PanelNext", canvas));

        // The records, on the end canvas.
        var end = Canvas("EndCanvas");
        // Index i pairs Thumb i with Mark i, for four records.
        Obj("Records", end.gameObject).AddComponent<Record_ChoiceDisplay>()
            .Set("Choice_Image", Enumerable.Range(0, 4).Select(i => Add<RawImage>("Thumb" + i, end.gameObject)).ToArray())
            .Set("Correctness_Image", Enumerable.Range(0, 4).Select(i => Add<Image>("Mark" + i, end.gameObject)).ToArray())
            .Set("Right", new Sprite { name = "Right" }).Set("Wrong", new Sprite { name = "Wrong" });
        Obj("EndDisplay").AddComponent<Display_EndCanvus>().Set("End_Canvas", end);
    }
}
