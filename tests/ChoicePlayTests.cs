// Issue 8: the picture-choice quiz played from the set file that the editor's Save_Process_Class writes from
// media the test puts in YOUR_RESOURCES/Selection: a question's cards, answers and records, moving between
// questions, the end screen and the play-set choice. "ChoiceScene" holds the editor's Save_Process_Class and
// the play side, built in the order the scripts must start in (editor, play-set choice, card helpers, play).
using System.IO;
using System.Linq;
using Choice;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static SceneKit;
using D = System.Drawing;

public class ChoicePlayTests : GameTest
{
    readonly GameObject[] cards = new GameObject[6];
    readonly Texture2D audioTexture = new Texture2D(3, 3);
    readonly AudioClip right = new AudioClip { name = "right" }, wrong = new AudioClip { name = "wrong" }, se = new AudioClip { name = "se" };
    readonly Sprite ok = new Sprite(), ng = new Sprite();
    GameObject questionCard, recordList, goRecord;
    TMP_Dropdown playSet;
    Image reaction;

    public ChoicePlayTests()
    {
        Screen.SetResolution(32, 18, false); // captures and heat maps are screen-sized
        string dir = Path.Combine(Root, "YOUR_RESOURCES/Selection");
        Directory.CreateDirectory(dir);
        using (var bmp = new D.Bitmap(4, 2)) bmp.Save(Path.Combine(dir, "a.png"), D.Imaging.ImageFormat.Png);
        File.WriteAllText(Path.Combine(dir, "b.mp4"), "not decoded");
        File.WriteAllText(Path.Combine(dir, "c.mp3"), "not decoded");
    }

    public override void Dispose() { Screen.SetResolution(1920, 1080, false); base.Dispose(); }

    static GameObject Show(GameObject card) { return card.transform.GetChild(1).gameObject; }
    static T Tmp<T>(string name, GameObject parent = null) where T : Component { return Obj(name, parent, typeof(T)).GetComponent<T>(); }
    static Save_Process_Class Editor { get { return Object.FindObjectOfType<Save_Process_Class>(); } }
    static Question_Chunk Chunk(int q) { return Answer_Result_Display.question_Chunks[q]; }
    string Label { get { return GameObject.Find("SetQuestion").GetComponent<TextMeshProUGUI>().text; } }

    void BuildChoice(bool nextQuestion)
    {
        Obj("Editor", null, typeof(Save_Process_Class));
        Obj("Main Camera", null, typeof(Camera));
        Sound(Obj("SEAudio"), "se");
        Sound(Obj("SE_AudioObject"), "se");
        Sound(Obj("SE"), "se").gameObject.tag = "SEObject";
        playSet = Tmp<TMP_Dropdown>("PlaySet");
        playSet.captionText = Tmp<TextMeshProUGUI>("Caption", playSet.gameObject);
        playSet.AddOptions(Enumerable.Range(1, 10).Select(n => "Set " + n.ToString("00")).ToList());
        var choice = Tmp<PlaySetManager>("PlaySetManager").Set("dropdown", playSet).Set("SE_Select", se);
        playSet.onValueChanged.AddListener(v => choice.Select_PlaySet());

        var panel = Obj("Cards");
        var captions = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            cards[i] = Obj("Card" + i, panel, typeof(RectTransform), typeof(Move_On_Jugh));
            Obj("Frame", cards[i], typeof(Image));
            var show = Obj("Show", cards[i], typeof(RawImage), typeof(VideoPlayer), typeof(AudioSource));
            var outline = Obj("Outline", show, typeof(Image), typeof(Outline));
            captions[i] = Tmp<Text>("Caption", show);
            show.AddComponent<SetTexture>().Set("object_Outline", outline).Set("thisCard_Text", captions[i]);
            show.AddComponent<Judge_Right>().Set("Dwell_Circle", Tmp<Image>("Dwell", show)).Set("outline_Object", outline);
            Tmp<TextMeshProUGUI>("Time", cards[i]);
            Tmp<TextMeshProUGUI>("Distance", cards[i]);
        }
        questionCard = Obj("QuestionCard", null, typeof(Image));
        var hide = Button("HideQuestion", null);
        Obj("Icon", hide.gameObject, typeof(Image));
        var gaze = GameObject.Prefab("GazeView");
        var view = gaze.AddComponent<GazeView>();
        view.hm_canvas = Obj("HM", gaze, typeof(Image));
        view.line_canvas = Obj("Line", gaze, typeof(Image));
        reaction = Tmp<Image>("Reaction");
        Tmp<Answer_Controller>("Answer").Set("Audio_SE", Sound(Obj("AnswerSE"), "se")).Set("Right_SE", right).Set("Misstake_SE", wrong)
            .Set("image_Answer_Reaction", reaction).Set("sprite_Right", ok).Set("sprite_Misstake", ng);
        Obj("Record", null, typeof(Selection_Record), typeof(AnswerManager));
        Tmp<SetText>("Texts").Set("Option_Texts", captions);
        Tmp<Set_CardNumber>("CardNumber").Set("Card_Parent", panel);
        Tmp<Set_Cardproperty>("CardProperty").Set("Panrent", panel);
        Tmp<SetImage_PlayScene>("Play").Set("card_Parents", cards.ToArray()).Set("Audio_Texture", audioTexture)
            .Set("Text_SetQuestion", Tmp<TextMeshProUGUI>("SetQuestion")).Set("Question_Text", Tmp<TextMeshProUGUI>("QuestionText", questionCard))
            .Set("HideQuestion_Button", hide).Set("gazeView_Object", gaze);

        var row = GameObject.Prefab("Row");
        row.AddComponent<RectTransform>();
        foreach (var part in new[] { typeof(RawImage), typeof(RawImage), typeof(TextMeshProUGUI), typeof(Image), typeof(TextMeshProUGUI), typeof(TextMeshProUGUI) })
            Obj(part.Name, row, part);
        var records = Canvas("RecordCanvas", null, false);
        recordList = Obj("List", records.gameObject, typeof(RectTransform));
        records.gameObject.AddComponent<Answer_Result_Display>().Set("Question_Chunk_Panel", row).Set("parent_Object", recordList)
            .Set("image_Right", ok).Set("image_missTake", ng);
        goRecord = Button("GoRecord", null).gameObject;
        goRecord.SetActive(false);
        var next = Button("Next", null);
        var back = Button("Back", null);
        if (nextQuestion) Tmp<NextQuestion>("NextQuestion").Set("Button_NextQuestion", next).Set("Panrent_Card", panel).Set("se_Button", se);
        else Tmp<ButtonController_Selection>("Buttons").Set("NextButton", next).Set("BackButton", back).Set("Parent_Card", panel)
            .Set("button_GoSelectRecord", goRecord.GetComponent<Button>()).Set("canvas_SelectRecord", records);
    }

    /// <summary>The editor's first start writes the default file; set 0 question 1 then gets an image (right),
    /// a video, a sound and a wrong image card with captions, and set 0 gets 2 questions; the scene is reloaded.</summary>
    void MakeSet(bool nextQuestion = false)
    {
        Load("ChoiceScene", () => BuildChoice(nextQuestion));
        Frames();
        var e = Editor;
        e.Set_Value("b.mp4", 0, 0, "Path", 1);
        e.Set_Value("c.mp3", 0, 0, "Path", 2);
        e.Set_Value("Which is red?", 0, 0, "Question Text", 0);
        foreach (var (card, text) in new[] { (0, "Red"), (1, "Movie"), (2, "Sound"), (3, "Blank") }) e.Set_Value(text, 0, 0, "Text", card);
        e.Set_Value("False", 0, 1, "Selectable", 1);
        e.Set_QuestionNumber(2, 0);
        SceneManager.Load("ChoiceScene");
        Frames();
    }

    [Fact]
    public void AQuestionShowsItsCardsLabelAndCapture_AndTheQuestionTextChoiceIsSaved()
    {
        MakeSet();
        Assert.Equal(4, Show(cards[0]).GetComponent<RawImage>().texture.width);
        var video = Show(cards[1]).GetComponent<VideoPlayer>();
        Assert.True(video.isPlaying);
        Assert.EndsWith("Selection/b.mp4", video.url);
        Assert.Same(Show(cards[1]).GetComponent<AudioSource>(), video.GetTargetAudioSource(0));
        Assert.Same(audioTexture, Show(cards[2]).GetComponent<RawImage>().texture);
        Assert.Equal(new[] { "Red", "Movie", "Sound", "Blank", "", "" }, cards.Select(c => Show(c).transform.GetChild(1).GetComponent<Text>().text));
        Assert.Equal(new[] { true, true, true, true, false, false }, cards.Select(c => c.activeSelf)); // the set's 4 cards
        Assert.Equal("Which is red?", questionCard.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("1-1", Label);
        Assert.True(File.Exists(Path.Combine(Root, "src/StreamingAssets/Selection_Capture0.PNG")));

        Assert.True(questionCard.activeSelf);
        Click("HideQuestion");
        Assert.False(questionCard.activeSelf);
        SceneManager.Load("ChoiceScene");
        Frames();
        Assert.False(questionCard.activeSelf);
        Click("HideQuestion");
        Assert.True(questionCard.activeSelf);
    }

    [Fact]
    public void ClickOrDwellAnswers_WithSoundIconAndRecord_ASoundCardPlays_DwellShownOnTheHeatMapStep()
    {
        MakeSet();
        var sounds = GameObject.Find("AnswerSE").GetComponent<AudioSource>().played;
        Click(Show(cards[3]));
        Assert.Same(wrong, sounds.Last());
        Assert.True(reaction.enabled);
        Assert.Same(ng, reaction.sprite);
        Assert.Equal(1, Chunk(0).answer_Count);
        Assert.False(Chunk(0).is_Get_Answer_Right);
        Seconds(1.1f);
        Assert.False(reaction.enabled);

        Input.mousePosition = Vector3.zero;
        Hover(cards[0]);
        Hover(Show(cards[0]));
        Frames();
        Input.mousePosition = new Vector3(3, 4);
        Seconds(Setting_Manager.Dwell_Time);
        Assert.Same(right, sounds.Last());
        Assert.Same(ok, reaction.sprite);
        Assert.Equal(2, Chunk(0).answer_Count);
        Assert.True(Chunk(0).is_Get_Answer_Right);
        Assert.True(Chunk(0).Get_AnswerTime().TotalMilliseconds > 0);
        Leave(Show(cards[0]));
        Leave(cards[0]);

        Click(Show(cards[2]));
        Frames(2);
        Assert.Equal("c", Show(cards[2]).GetComponent<AudioSource>().played.Single().name);
        Assert.Equal(2, Chunk(0).answer_Count);

        Click("Next");
        Frames(8); // the heat map is made over a few frames
        Assert.Equal("1.0s", cards[0].transform.GetChild(2).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("5px", cards[0].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("0px", cards[1].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text);
        Assert.NotNull(Object.FindObjectOfType<GazeView>().hm_canvas.GetComponent<Image>().sprite);
    }

    [Fact]
    public void NextBackAndArrowsMove_TheFirstNextShowsTheHeatMap_Key0OpensTheFilledRecordScreen()
    {
        MakeSet();
        var back = GameObject.Find("Back");
        Click("Next");
        Assert.True(Object.FindObjectOfType<GazeView>().hm_canvas.activeSelf);
        Assert.Equal("1-1", Label);
        Click("Next");
        Assert.Equal("1-2", Label);
        Assert.True(back.activeSelf);
        Click("Back");
        Assert.Equal("1-1", Label);
        Assert.False(back.activeSelf);
        Press(KeyCode.RightArrow);
        Assert.Equal("1-1", Label);
        Press(KeyCode.RightArrow);
        Assert.Equal("1-2", Label);
        Press(KeyCode.LeftArrow);
        Assert.Equal("1-1", Label);

        Click(Show(cards[0]));
        Assert.False(goRecord.activeSelf);
        Press(KeyCode.Alpha0);
        Click(goRecord);
        Assert.True(GameObject.Find("RecordCanvas").GetComponent<Canvas>().enabled);
        var rows = recordList.transform.Cast<Transform>().ToArray();
        Assert.Equal(2, rows.Length);
        string Text(int r, int part) { return rows[r].GetChild(part).GetComponent<TextMeshProUGUI>().text; }
        Assert.Equal(32, rows[0].GetChild(0).GetComponent<RawImage>().texture.width); // the screen capture
        Assert.Equal(4, rows[0].GetChild(1).GetComponent<RawImage>().texture.width); // the right card
        Assert.Equal(new[] { "Red", "1 times" }, new[] { Text(0, 2), Text(0, 4) });
        Assert.EndsWith("s", Text(0, 5));
        Assert.Same(ok, rows[0].GetChild(3).GetComponent<Image>().sprite);
        Assert.Equal(new[] { "", "0 times", "0.0s" }, new[] { Text(1, 2), Text(1, 4), Text(1, 5) });
        Assert.Same(ng, rows[1].GetChild(3).GetComponent<Image>().sprite);
    }

    [Fact]
    public void NextQuestionGoesOnToTheEndSceneAfterTheLastQuestion()
    {
        SceneManager.Register("EndScene", () => { });
        MakeSet(nextQuestion: true);
        Press(KeyCode.RightArrow);
        Assert.Equal("1-2", Label);
        Press(KeyCode.RightArrow);
        Frames();
        Assert.Equal("EndScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ACardThatIsNotSelectableShowsItsOutlineAndIgnoresClickAndDwell()
    {
        MakeSet(nextQuestion: true);
        Click("Next");
        var show = Show(cards[1]);
        Assert.True(show.transform.GetChild(0).GetComponent<Outline>().enabled);
        Assert.Equal(TextAnchor.MiddleCenter, show.transform.GetChild(1).GetComponent<Text>().alignment);
        Click(show);
        Hover(show);
        Seconds(Setting_Manager.Dwell_Time + 0.1f);
        Assert.Equal(0, Chunk(1).answer_Count);
        Assert.False(Show(cards[0]).transform.GetChild(0).GetComponent<Outline>().enabled);
    }

    [Fact]
    public void TheDropdownPicksThePlaySet_SavedAndRestored_ItsQuestionAndCardCountsAreUsed()
    {
        MakeSet(nextQuestion: true);
        Editor.Set_QuestionNumber(7, 1);
        Save_Process_Class.Data_Set[1].Number_Of_Card = 2;
        Save_Process_Class.Save();
        playSet.value = 1;
        Assert.Equal(1, PlaySetManager.Play_Set);
        PlaySetManager.Play_Set = 0;
        SceneManager.Load("ChoiceScene");
        Frames();
        Assert.Equal(1, PlaySetManager.Play_Set);
        Assert.Equal("Set 02", playSet.captionText.text);
        Assert.Equal("2-1", Label);
        Assert.Equal(new[] { true, true, false, false, false, false }, cards.Select(c => c.activeSelf));

        for (int i = 0; i < 6; i++) Click("Next");
        Assert.Equal("2-7", Label);
        Click(Show(cards[0]));
        var record = Object.FindObjectOfType<Selection_Record>();
        Assert.Equal(1, ((Selection_Record.Question[])record.Get("array_Question"))[6].correct_AnswerCount);
        Assert.Equal(7, ((System.Array)Object.FindObjectOfType<AnswerManager>().Get("array_Question")).Length);
    }

    void BuildEnd()
    {
        var audio = Obj("Audio");
        Sound(Obj("SE", audio), "se");
        Sound(Obj("BGM", audio), "bgm");
        GameObject Choice(string name)
        {
            var b = Obj(name, null, typeof(Image), typeof(EventTrigger));
            Tmp<TextMeshProUGUI>("Text", b);
            Tmp<Slider>("Slider", b);
            return b;
        }
        var sets = Tmp<TMP_Dropdown>("Sets");
        sets.AddOptions(Enumerable.Range(1, 10).Select(n => n.ToString()).ToList());
        var pie = Tmp<PieChart>("Pie");
        pie.Set("segments", Enumerable.Range(0, 3).Select(i => Tmp<Image>("Segment" + i, pie.gameObject)).ToArray());
        Tmp<test>("Test").Set("_pie", pie);
        Tmp<Choicegame_EndScene>("End").Set("Button_Title", Choice("Title")).Set("Button_GoSet", Choice("GoSet")).Set("Button_NextSet", Choice("NextSet"))
            .Set("rate_Text", Tmp<TextMeshProUGUI>("Rate")).Set("set_Text", Tmp<TextMeshProUGUI>("Clear")).Set("Dropdown_Set", sets)
            .Set("AudioObject", audio).Set("se_Select", se).Set("se_Direction", se);
        Tmp<EndPanelController>("Panel").Set("now_Questionnumber", Tmp<TextMeshProUGUI>("PanelClear")).Set("text_SetNumber", Tmp<TextMeshProUGUI>("PanelGo"))
            .Set("dropdown", sets).Set("set_NextButton", Tmp<TextMeshProUGUI>("PanelNext"));
    }

    [Fact]
    public void TheEndScreenShowsTheSetAndPie_DwellOrClickGoesToTheNextOrChosenSetOrTheTitle()
    {
        SceneManager.Register("Start", () => { });
        SceneManager.Register("ChoiceScene", () => Tmp<PlaySetManager>("PlaySetManager").Set("dropdown", Tmp<TMP_Dropdown>("Sets")));
        PlaySetManager.Play_Set = 2;
        Load("EndScene", BuildEnd);
        Frames();
        string Text(string name) { return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text; }
        Assert.Equal(new[] { "Set3 Clear", "Next Set (Set4)" }, new[] { Text("Clear"), Text("NextSet/Text") });
        Assert.Equal(new[] { "Set3 Clear!", "Next Set(Set4)" }, new[] { Text("PanelClear"), Text("PanelNext") });
        GameObject.Find("Sets").GetComponent<TMP_Dropdown>().value = 4;
        Assert.Equal(new[] { "Go Set 5", "Go Set5" }, new[] { Text("GoSet/Text"), Text("PanelGo") });

        var segments = (Image[])Object.FindObjectOfType<PieChart>().Get("segments");
        Assert.True(segments[2].fillAmount < 5 / 9f);
        Seconds(0.6f);
        Assert.Equal(new[] { 1 / 9f, 3 / 9f, 5 / 9f }, segments.Select(s => s.fillAmount));
        Assert.Equal(360 - 360 * 4 / 9f, segments[2].transform.localRotation.eulerAngles.z, 2);

        var nextSet = GameObject.Find("NextSet");
        Hover(nextSet);
        Seconds(0.6f);
        Leave(nextSet);
        Seconds(1);
        Assert.Equal(0, nextSet.transform.GetChild(1).GetComponent<Slider>().value);
        Hover(nextSet);
        Seconds(1.3f);
        Assert.Equal("ChoiceScene", SceneManager.GetActiveScene().name);
        Assert.Equal(3, PlaySetManager.Play_Set);

        foreach (var (button, scene, set) in new[] { ("GoSet", "ChoiceScene", 4), ("Title", "Start", 4) })
        {
            SceneManager.Load("EndScene");
            Frames();
            GameObject.Find("Sets").GetComponent<TMP_Dropdown>().value = 4;
            Hover(GameObject.Find(button));
            Click(button);
            Frames();
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(set, PlaySetManager.Play_Set);
        }
    }

    [Fact]
    public void RecordThumbnailsAndMarks_TheEndCanvas_ACardTextureAndTheAnswerSound()
    {
        var png = File.ReadAllBytes(Path.Combine(Root, "YOUR_RESOURCES/Selection/a.png"));
        Load("Record", () =>
        {
            var thumbs = Enumerable.Range(0, 4).Select(i => Tmp<RawImage>("Thumb" + i)).ToArray();
            var marks = Enumerable.Range(0, 4).Select(i => Tmp<Image>("Mark" + i)).ToArray();
            Tmp<Record_ChoiceDisplay>("Record").Set("Choice_Image", thumbs).Set("Correctness_Image", marks).Set("Right", ok).Set("Wrong", ng);
            Tmp<Display_EndCanvus>("End").Set("End_Canvas", Canvas("EndCanvas"));
            var outline = Obj("Outline", null, typeof(Outline));
            Tmp<CARD_Controller>("Card").Set("card_Rawimage", Tmp<RawImage>("CardImage")).Set("outline_Object", outline);
            Obj("AnswerSE", null, typeof(AudioSource), typeof(Audio_AnswerSE));
        });
        Frames();
        var record = Object.FindObjectOfType<Record_ChoiceDisplay>();
        record.Set_Image(new[] { png, png });
        record.Set_CorrectnessImage(new[] { true, false });
        Assert.Equal(new[] { 4, 4 }, new[] { 0, 1 }.Select(i => GameObject.Find("Thumb" + i).GetComponent<RawImage>().texture.width));
        Assert.Equal(new[] { ok, ng }, new[] { 0, 1 }.Select(i => GameObject.Find("Mark" + i).GetComponent<Image>().sprite));
        Assert.Null(GameObject.Find("Thumb2"));
        Assert.Null(GameObject.Find("Mark3"));

        var end = GameObject.Find("EndCanvas").GetComponent<Canvas>();
        Assert.False(end.enabled);
        Object.FindObjectOfType<Display_EndCanvus>().Display();
        Assert.True(end.enabled);

        Object.FindObjectOfType<CARD_Controller>().Set_Texture = audioTexture;
        Assert.Same(audioTexture, GameObject.Find("CardImage").GetComponent<RawImage>().texture);
        var answerSE = Object.FindObjectOfType<Audio_AnswerSE>();
        answerSE.Play(right);
        Assert.Same(right, answerSE.GetComponent<AudioSource>().played.Single());
    }
}
