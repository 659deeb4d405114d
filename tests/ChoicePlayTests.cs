// The picture-choice quiz played from the set file that the editor's Save_Process_Class writes from
// media the test puts in YOUR_RESOURCES/Selection: a question's cards, answers and records, moving between
// questions, the end screen and the play-set choice, all reached from the title.
using System.IO;
using System.Linq;
using Choice;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static SceneKit;
using D = System.Drawing;

public class ChoicePlayTests : GameTest
{
    public ChoicePlayTests()
    {
        // Resets the static set number, so the editor shown by MakeSet starts at set 1.
        typeof(Save_Process_Class).GetProperty("this_Setnumber").SetValue(null, 0);
        Screen.SetResolution(32, 18, false); // captures and heat maps are screen-sized
        string dir = Path.Combine(Root, "YOUR_RESOURCES/Selection");
        Directory.CreateDirectory(dir);
        // Only this picture's width of 4 is checked, so its pixels stay at the bitmap's default.
        using (var bmp = new D.Bitmap(4, 2)) bmp.Save(Path.Combine(dir, "a.png"), D.Imaging.ImageFormat.Png);
        // The movie and sound files are never decoded; only their extensions decide how they are
        // shown.
        File.WriteAllText(Path.Combine(dir, "b.mp4"), "not decoded");
        File.WriteAllText(Path.Combine(dir, "c.mp3"), "not decoded");
    }

    /// <summary>
    /// Puts back the resolution changed by the constructor.
    /// </summary>
    public override void Dispose() { Screen.SetResolution(1920, 1080, false); base.Dispose(); }

    static GameObject Card(int i) { return GameObject.Find("PlayCanvas/Cards").transform.GetChild(i).gameObject; }
    /// <summary>
    /// Includes inactive cards, because GetChild reaches them too.
    /// </summary>
    static GameObject[] Cards { get { return Enumerable.Range(0, 6).Select(Card).ToArray(); } }
    /// <summary>
    /// Child 1 of a card is its shown content, which carries the media, caption and outline.
    /// </summary>
    static GameObject Show(GameObject card) { return card.transform.GetChild(1).gameObject; }
    static GameObject Show(int card) { return Show(Card(card)); }
    /// <summary>
    /// Found through transform.Find, so the question card can be reached after it has been hidden.
    /// </summary>
    static GameObject QuestionCard { get { return GameObject.Find("PlayCanvas").transform.Find("QuestionCard").gameObject; } }
    /// <summary>
    /// The static per-question results that answers are counted into.
    /// </summary>
    static Question_Chunk Chunk(int q) { return Answer_Result_Display.question_Chunks[q]; }
    static string Label { get { return GameObject.Find("SetQuestion").GetComponent<TextMeshProUGUI>().text; } }
    static string Text(string name) { return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text; }
    static void Edit(InputField f, string s) { f.text = s; f.onEndEdit.Invoke(s); Frames(); }

    /// <summary>Back to the title (T) and into the quiz again.</summary>
    static void Reenter()
    {
        Press(KeyCode.T);
        Frames();
        Click("MainUI/ChoiceButton");
        Frames();
    }

    /// <summary>From the title into the quiz, whose editor writes the default file on its first start; on the
    /// edit canvas set 1 question 1 then gets an image (right), a video, a sound and a wrong image card with
    /// captions, question 2's card 2 is made not selectable, and set 1 gets <paramref name="questions"/> questions; then back
    /// into the quiz.</summary>
    void MakeSet(int questions = 2)
    {
        StartGame();
        Click("MainUI/ChoiceButton");
        Frames();
        Click("EditOpenButton");
        var p = GameObject.Find("QuestionPanels/Question0").GetComponent<QuestionPanelCotroller>();
        // Index 1 is b.mp4 and index 2 is c.mp3, because a.png is option 0.
        p.Dropdowns_Card[1].value = 1; // b.mp4
        p.Dropdowns_Card[2].value = 2; // c.mp3
        Edit(p.Question_Textbox, "Which is red?");
        foreach (var (card, text) in new[] { (0, "Red"), (1, "Movie"), (2, "Sound"), (3, "Blank") }) Edit(p.Textbox[card], text);
        // Unticks Selectable on question 2's card 2.
        Click("QuestionPanels/Question1/Select1");
        // Counts down from the default five questions to the requested number.
        for (int i = questions; i < 5; i++) Click("QuestionDown");
        Click("EditCloseButton");
        Reenter();
    }

    [Fact]
    public void AQuestionShowsItsCardsLabelAndCapture_AndTheQuestionTextChoiceIsSaved()
    {
        MakeSet();
        Assert.Equal(4, Show(0).GetComponent<RawImage>().texture.width);
        var video = Show(1).GetComponent<VideoPlayer>();
        Assert.True(video.isPlaying);
        Assert.EndsWith("Selection/b.mp4", video.url);
        // The video's sound is routed to the card's own AudioSource.
        Assert.Same(Show(1).GetComponent<AudioSource>(), video.GetTargetAudioSource(0));
        Assert.Equal("Audio", Show(2).GetComponent<RawImage>().texture.name);
        Assert.Equal(new[] { "Red", "Movie", "Sound", "Blank", "", "" }, Cards.Select(c => Show(c).transform.GetChild(1).GetComponent<Text>().text));
        Assert.Equal(new[] { true, true, true, true, false, false }, Cards.Select(c => c.activeSelf)); // the set's 4 cards
        Assert.Equal("Which is red?", Text("QuestionCard/QuestionText"));
        Assert.Equal("1-1", Label);
        // The screen capture of question 1 is saved with index 0 in its name.
        Assert.True(File.Exists(Path.Combine(Root, "src/StreamingAssets/Selection_Capture0.PNG")));

        Assert.True(QuestionCard.activeSelf);
        Click("HideQuestion");
        Assert.False(QuestionCard.activeSelf);
        Reenter();
        // The hidden state of the question card is kept across reentering, and the next click
        // shows the card again.
        Assert.False(QuestionCard.activeSelf);
        Click("HideQuestion");
        Assert.True(QuestionCard.activeSelf);
    }

    [Fact]
    public void ClickOrDwellAnswers_WithSoundIconAndRecord_ASoundCardPlays_DwellShownOnTheHeatMapStep()
    {
        MakeSet();
        var sounds = GameObject.Find("AnswerSE").GetComponent<AudioSource>().played;
        var reaction = GameObject.Find("Reaction").GetComponent<Image>();
        // Card 3 is the wrong "Blank" card; answering it plays Wrong, shows the reaction image and
        // counts one answer.
        Click(Show(3));
        Assert.Equal("Wrong", sounds.Last().name);
        Assert.True(reaction.enabled);
        Assert.Equal("Wrong", reaction.sprite.name);
        Assert.Equal(1, Chunk(0).answer_Count);
        Assert.False(Chunk(0).is_Get_Answer_Right);
        Seconds(1.1f);
        // The reaction image hides itself after about a second.
        Assert.False(reaction.enabled);

        Input.mousePosition = Vector3.zero;
        Hover(Card(0));
        Hover(Show(0));
        Frames();
        // Moved from (0, 0) to (3, 4), a distance of sqrt(9 + 16) = 5 pixels, which the heat-map
        // step later shows as "5px".
        Input.mousePosition = new Vector3(3, 4);
        // Dwelling for the dwell time counts as an answer, here the right card.
        Seconds(Setting_Manager.Dwell_Time);
        Assert.Equal("Right", sounds.Last().name);
        Assert.Equal("Right", reaction.sprite.name);
        Assert.Equal(2, Chunk(0).answer_Count);
        Assert.True(Chunk(0).is_Get_Answer_Right);
        Assert.True(Chunk(0).Get_AnswerTime().TotalMilliseconds > 0);
        Leave(Show(0));
        Leave(Card(0));

        Click(Show(2));
        Frames(2);
        Assert.Equal("c", Show(2).GetComponent<AudioSource>().played.Single().name);
        // Clicking the sound card plays its clip but is not counted as an answer.
        Assert.Equal(2, Chunk(0).answer_Count);

        Click("Next");
        Frames(8); // the heat map is made over a few frames
        // Card 0's dwell time, shown to a tenth of a second.
        Assert.Equal("1.0s", Card(0).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("5px", Card(0).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text);
        // Card 1 was never hovered, so it shows no distance.
        Assert.Equal("0px", Card(1).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text);
        Assert.NotNull(Object.FindObjectOfType<GazeView>().hm_canvas.GetComponent<Image>().sprite);
    }

    [Fact]
    public void NextBackAndLeftArrowMove_TheFirstNextShowsTheHeatMap_Key0OpensTheFilledRecordScreen()
    {
        MakeSet();
        var back = GameObject.Find("Back");
        // The first Next on a question only shows the heat map, and the label stays on 1-1.
        Click("Next");
        Assert.True(Object.FindObjectOfType<GazeView>().hm_canvas.activeSelf);
        Assert.Equal("1-1", Label);
        Click("Next");
        Assert.Equal("1-2", Label);
        Assert.True(back.activeSelf);
        Click("Back");
        Assert.Equal("1-1", Label);
        // The Back button is hidden on the first question.
        Assert.False(back.activeSelf);
        // Back on 1-1, the heat-map step comes first again, so two presses reach 1-2 before the
        // left arrow returns.
        Click("Next");
        Click("Next");
        Press(KeyCode.LeftArrow);
        Assert.Equal("1-1", Label);

        Click(Show(0));
        var goRecord = GameObject.Find("PlayCanvas").transform.Find("GoRecord").gameObject;
        // The record button stays hidden until the 0 key is pressed.
        Assert.False(goRecord.activeSelf);
        Press(KeyCode.Alpha0);
        Click(goRecord);
        Assert.True(GameObject.Find("RecordCanvas").GetComponent<Canvas>().enabled);
        var rows = GameObject.Find("RecordCanvas/List").transform.Cast<Transform>().ToArray();
        // One row for each of the two questions.
        Assert.Equal(2, rows.Length);
        string Row(int r, int part) { return rows[r].GetChild(part).GetComponent<TextMeshProUGUI>().text; }
        Assert.Equal(32, rows[0].GetChild(0).GetComponent<RawImage>().texture.width); // the screen capture
        Assert.Equal(4, rows[0].GetChild(1).GetComponent<RawImage>().texture.width); // the right card
        // The right card's caption and how many times it was answered.
        Assert.Equal(new[] { "Red", "1 times" }, new[] { Row(0, 2), Row(0, 4) });
        Assert.EndsWith("s", Row(0, 5));
        Assert.Equal("Right", rows[0].GetChild(3).GetComponent<Image>().sprite.name);
        // Question 2 was not answered, so it has no caption, no answers and 0.0s.
        Assert.Equal(new[] { "", "0 times", "0.0s" }, new[] { Row(1, 2), Row(1, 4), Row(1, 5) });
        Assert.Equal("Wrong", rows[1].GetChild(3).GetComponent<Image>().sprite.name);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheRightArrowGoesOnOneQuestionAPressToTheEndSceneAfterTheLastQuestion_AsTheNextQuestionButtonDoes(bool button)
    {
        FromRepo("YOUR_RESOURCES/SaveData/SaveFile0.csv"); // the legacy editor's, as a checkout has it
        MakeSet(3);
        Debug.messages.Clear(); // the start's own
        Press(KeyCode.RightArrow);
        // Each right-arrow press moves on exactly one question.
        Assert.Equal("1-2", Label);
        Press(KeyCode.RightArrow);
        Assert.Equal("1-3", Label);
        if (button) Click("NextQuestionButton"); else Press(KeyCode.RightArrow);
        Frames();
        Assert.Equal("EndScene", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Exception: ")); // a second reader of the key stepped twice
    }

    [Fact]
    public void ACardThatIsNotSelectableShowsItsOutlineAndIgnoresClickAndDwell()
    {
        MakeSet();
        Click("NextQuestionButton");
        var show = Show(1);
        // An unselectable card's outline is enabled, and its caption is centred.
        Assert.True(show.transform.GetChild(0).GetComponent<Outline>().enabled);
        Assert.Equal(TextAnchor.MiddleCenter, show.transform.GetChild(1).GetComponent<Text>().alignment);
        Click(show);
        Hover(show);
        Seconds(Setting_Manager.Dwell_Time + 0.1f);
        Assert.Equal(0, Chunk(1).answer_Count);
        // Selectable card 0 shows no outline on this question.
        Assert.False(Show(0).transform.GetChild(0).GetComponent<Outline>().enabled);
    }

    [Fact]
    public void TheDropdownPicksThePlaySet_SavedAndRestored_ItsQuestionAndCardCountsAreUsed()
    {
        MakeSet();
        Click("EditOpenButton");
        Click("SetUp");
        // Set 2 goes from five questions to seven and keeps only two cards.
        Click("QuestionUp");
        Click("QuestionUp");
        Click("Cards2");
        var playSet = GameObject.Find("PlaySet").GetComponent<TMP_Dropdown>();
        // Index 1 is set 2; the choice is stored at once.
        playSet.value = 1;
        Assert.Equal(1, PlaySetManager.Play_Set);
        // Cleared in memory, so reentering must restore the choice from the save.
        PlaySetManager.Play_Set = 0;
        Reenter();
        Assert.Equal(1, PlaySetManager.Play_Set);
        Assert.Equal("Set 02", Text("PlaySet/Caption"));
        // The label reads set-question, so 2-1 is set 2's first question.
        Assert.Equal("2-1", Label);
        Assert.Equal(new[] { true, true, false, false, false, false }, Cards.Select(c => c.activeSelf));

        // Six presses move from question 1 to question 7 with no heat-map step.
        for (int i = 0; i < 6; i++) Click("NextQuestionButton");
        Assert.Equal("2-7", Label);
        Click(Show(0));
        var record = Object.FindObjectOfType<Selection_Record>();
        // Index 6 is question 7, where the one right answer was counted.
        Assert.Equal(1, ((Selection_Record.Question[])record.Get("array_Question"))[6].correct_AnswerCount);
        // The answer manager holds exactly the set's seven questions.
        Assert.Equal(7, ((System.Array)Object.FindObjectOfType<AnswerManager>().Get("array_Question")).Length);
    }

    [Fact]
    public void TheEndScreenShowsTheSetPieAndRecords_DwellOrClickGoesToTheNextOrChosenSetOrTheTitle()
    {
        StartGame();
        // Index 2 is Set3, so the next set offered is Set4.
        PlaySetManager.Set_Playset(2);
        SceneManager.Load("EndScene"); // as the last question's right arrow does
        Frames();
        Assert.Equal(new[] { "Set3 Clear", "Next Set (Set4)" }, new[] { Text("Clear"), Text("NextSet/Text") });
        Assert.Equal(new[] { "Set3 Clear!", "Next Set(Set4)" }, new[] { Text("PanelClear"), Text("PanelNext") });
        // Dropdown value 4 is set 5.
        GameObject.Find("Sets").GetComponent<TMP_Dropdown>().value = 4;
        Assert.Equal(new[] { "Go Set 5", "Go Set5" }, new[] { Text("GoSet/Text"), Text("PanelGo") });

        var segments = (Image[])Object.FindObjectOfType<PieChart>().Get("segments");
        // The pie is still filling shortly after loading.
        Assert.True(segments[2].fillAmount < 5 / 9f);
        Seconds(0.6f);
        // After 0.6 s the segments reach 1/9, 3/9 and 5/9.
        Assert.Equal(new[] { 1 / 9f, 3 / 9f, 5 / 9f }, segments.Select(s => s.fillAmount));
        // 360 * 4 / 9 is 160 in integer arithmetic, so segment 2 sits at 200 degrees, compared to
        // two decimal places.
        Assert.Equal(360 - 360 * 4 / 9f, segments[2].transform.localRotation.eulerAngles.z, 2);

        // The records, on the end canvas that shows when asked to.
        var png = File.ReadAllBytes(Path.Combine(Root, "YOUR_RESOURCES/Selection/a.png"));
        var records = Object.FindObjectOfType<Record_ChoiceDisplay>();
        // Two images make only Thumb0 and Thumb1, and two flags make only Mark0 and Mark1.
        records.Set_Image(new[] { png, png });
        records.Set_CorrectnessImage(new[] { true, false });
        Assert.Equal(new[] { 4, 4 }, new[] { 0, 1 }.Select(i => GameObject.Find("Thumb" + i).GetComponent<RawImage>().texture.width));
        Assert.Equal(new[] { "Right", "Wrong" }, new[] { 0, 1 }.Select(i => GameObject.Find("Mark" + i).GetComponent<Image>().sprite.name));
        Assert.Null(GameObject.Find("Thumb2"));
        Assert.Null(GameObject.Find("Mark3"));
        var end = GameObject.Find("EndCanvas").GetComponent<Canvas>();
        // The end canvas stays disabled until Display is called.
        Assert.False(end.enabled);
        Object.FindObjectOfType<Display_EndCanvus>().Display();
        Assert.True(end.enabled);

        var nextSet = GameObject.Find("NextSet");
        Hover(nextSet);
        Seconds(0.6f);
        // Leaving after 0.6 s resets the dwell slider to zero before it completes.
        Leave(nextSet);
        Seconds(1);
        Assert.Equal(0, nextSet.transform.GetChild(1).GetComponent<Slider>().value);
        Hover(nextSet);
        // A dwell of 1.3 s without leaving loads the next set, index 3.
        Seconds(1.3f);
        Assert.Equal("ChoiceScene", SceneManager.GetActiveScene().name);
        Assert.Equal(3, PlaySetManager.Play_Set);

        foreach (var (button, scene, set) in new[] { ("GoSet", "ChoiceScene", 4), ("Title", "Start", 4) })
        {
            SceneManager.Load("EndScene");
            Frames();
            GameObject.Find("Sets").GetComponent<TMP_Dropdown>().value = 4;
            // Hovering before the click checks that a click also works; Title goes to the start
            // scene and keeps the set index 4 set by the previous round.
            Hover(GameObject.Find(button));
            Click(button);
            Frames();
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(set, PlaySetManager.Play_Set);
        }
    }
}
