// The picture-choice quiz's set editor (cards, answers, captions, sounds) and the legacy editors, on
// the quiz's edit canvas reached from the title, with media made here in YOUR_RESOURCES/Selection.
using System.IO;
using System.Linq;
using Choice;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static SceneKit;
using D = System.Drawing;

public class ChoiceEditorTests : GameTest
{
    /// <summary>
    /// The quiz editor's set file, relative to Root; Q and the count checks split it into sets on
    /// '#' and into questions on '@', so the tests below rely on those separators.
    /// </summary>
    const string Csv = "YOUR_RESOURCES/Temp/selectfile_20220308.csv";
    /// <summary>
    /// An absolute folder path that ends in a separator, so file names are appended with plain
    /// string concatenation.
    /// </summary>
    readonly string media;

    public ChoiceEditorTests()
    {
        // Resets the static set number before each test; Reenter keeps the shown set, so without
        // this reset a set chosen in one test would carry into the next.
        typeof(Save_Process_Class).GetProperty("this_Setnumber").SetValue(null, 0);
        media = Path.Combine(Root, "YOUR_RESOURCES/Selection/");
        Directory.CreateDirectory(media);
        // The legacy editor's save files; the legacy test writes into SaveFile1 and checks that
        // SaveFile0 is left byte for byte as copied here.
        FromRepo("YOUR_RESOURCES/SaveData/SaveFile0.csv");
        FromRepo("YOUR_RESOURCES/SaveData/SaveFile1.csv");
        // Three pictures with different sizes, colours and formats, so each one can be told apart
        // by width, height or pixel colour once it is loaded as a texture.
        Picture("a.png", 4, 2, D.Color.Red, D.Imaging.ImageFormat.Png);
        Picture("b.jpg", 2, 4, D.Color.Lime, D.Imaging.ImageFormat.Jpeg);
        Picture("c.bmp", 3, 3, D.Color.Blue, D.Imaging.ImageFormat.Bmp);
        // Sixteen zero bytes named by extension only; the editor never decodes them, and the tests
        // only check how .mp4 and .mp3 files are listed and previewed.
        File.WriteAllBytes(media + "d.mp4", new byte[16]);
        File.WriteAllBytes(media + "e.mp3", new byte[16]);
    }

    /// <summary>A picture of one colour with a white top row.</summary>
    void Picture(string name, int w, int h, D.Color c, D.Imaging.ImageFormat f)
    {
        using (var b = new D.Bitmap(w, h))
        {
            // Row y == 0 is the top row in System.Drawing but the bottom row in Unity textures, so
            // a loaded picture is white at y = h - 1 (for example (2, 2) in the 3x3 c.bmp) and
            // coloured at y = 0.
            for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) b.SetPixel(x, y, y == 0 ? D.Color.White : c);
            b.Save(media + name, f);
        }
    }

    /// <summary>
    /// GetPixels32 is row-major from the bottom row, so (x, y) maps to y * width + x; for the 3x3
    /// c.bmp, (2, 2) is index 8. The cast throws if the texture is not a Texture2D.
    /// </summary>
    static Color32 Px(Texture t, int x, int y) { return ((Texture2D)t).GetPixels32()[y * t.width + x]; }
    static string Shown(string name) { return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text; }
    /// <summary>
    /// Setting text alone does not raise onEndEdit, which is where the editor saves, so the event
    /// is invoked by hand and Frames lets the save run before the file is read.
    /// </summary>
    static void Edit(InputField f, string s) { f.text = s; f.onEndEdit.Invoke(s); Frames(); }
    static Transform Child(string parent, int n) { return GameObject.Find(parent).transform.GetChild(n); }
    /// <summary>
    /// Zero-based, so Panel(4) is the fifth question's panel.
    /// </summary>
    static QuestionPanelCotroller Panel(int q) { return Child("EditCanvas/QuestionPanels", q).GetComponent<QuestionPanelCotroller>(); }
    static RawImage Card(int n) { return Child("EditCanvas/Display", n).GetComponent<RawImage>(); }
    /// <summary>
    /// transform.Find is used because GameObject.Find skips inactive objects, and hidden icons must
    /// still be reachable.
    /// </summary>
    static GameObject Icon(int n) { return GameObject.Find("EditCanvas").transform.Find("Icon" + n).gameObject; }
    static Dropdown Drop(string name) { return GameObject.Find(name).GetComponent<Dropdown>(); }
    /// <summary>
    /// The edit canvas is hidden by disabling its Canvas component while its object stays active,
    /// so GameObject.Find still reaches it when closed.
    /// </summary>
    static bool EditShown() { return GameObject.Find("EditCanvas").GetComponent<Canvas>().enabled; }
    /// <summary>The file's block of a question of a set.</summary>
    string Q(int set, int question) { return Read(Csv).Split('#')[set + 1].Split('@')[question + 1]; }

    /// <summary>From the title into the quiz, with its edit canvas opened; the messages logged are the quiz's own.</summary>
    void Editor()
    {
        StartGame();
        // Cleared after StartGame, so only messages logged from entering the quiz onward remain.
        Debug.messages.Clear();
        Click("MainUI/ChoiceButton");
        // Waits for the quiz scene to load before its edit button is looked up.
        Frames();
        Click("EditOpenButton");
    }

    /// <summary>Back to the title (T) and into the quiz again.</summary>
    static void Reenter()
    {
        Press(KeyCode.T);
        Frames();
        Click("MainUI/ChoiceButton");
        Frames();
    }

    [Fact]
    public void FirstStartWritesTenSetsOfTenQuestionsAndEveryEditRewritesIt()
    {
        Editor();
        string text = Read(Csv);
        // Ten '#' marks make ten sets, and 100 '@' marks make ten questions for each of them, all
        // written on the first start.
        Assert.Equal(10, text.Count(c => c == '#'));
        Assert.Equal(100, text.Count(c => c == '@'));
        // By default only the first of the six cards is the right answer, even in the last
        // question of the last set.
        Assert.Contains("Is_Right,True,False,False,False,False,False", Q(9, 9));
        Assert.Equal("問題文", Panel(0).Question_Textbox.text);
        Assert.Equal("a.png", Panel(0).Dropdowns_Card[0].captionText.text);
        // The default count is five questions, so panels 0 to 4 are active and panel 5 is hidden.
        Assert.Equal("5", Shown("Count"));
        Assert.True(Panel(4).gameObject.activeSelf);
        Assert.False(Panel(5).gameObject.activeSelf);
        // The first preview card shows a.png, red at its bottom-left pixel.
        Assert.Equal(new Color32(255, 0, 0, 255), Px(Card(0).texture, 0, 0));

        // Setting value raises onValueChanged, which saves at once; index 2 is c.bmp in the listed
        // order a.png, b.jpg, c.bmp, d.mp4, e.mp3, Null.
        Panel(0).Dropdowns_Card[1].value = 2;
        // Six paths are stored even though only four cards are shown.
        Assert.Contains("Path,a.png,c.bmp,a.png,a.png,a.png,a.png", Q(0, 0));
        Assert.True(EditShown());
        Reenter(); // T goes to the title, closing the edit canvas
        Assert.False(EditShown());
        // After reentering, the choice is read back from the file.
        Assert.Equal("c.bmp", Panel(0).Dropdowns_Card[1].captionText.text);
        Click("EditOpenButton");
        Click("EditCanvas/EditCloseButton");
        Assert.False(EditShown());
    }

    [Fact]
    public void SetNumberSwitchesTheShownSet()
    {
        Editor();
        Edit(Panel(0).Question_Textbox, "first");
        // Set 2 still has its defaults, and the "Question" label follows the shown set's first
        // question.
        Click("SetUp");
        Assert.Equal("2", Shown("SetNumber"));
        Assert.Equal("問題文", Panel(0).Question_Textbox.text);
        Assert.Equal("問題文", Shown("Question"));
        Edit(Panel(0).Textbox[0], "two");
        // A caption edited while set 2 is shown is written only into set 2's block.
        Assert.Contains("Text,two,,,,,", Q(1, 0));
        Assert.Contains("Text,,,,,,", Q(0, 0));
        Click("SetDown");
        Assert.Equal("1", Shown("SetNumber"));
        Assert.Equal("first", Panel(0).Question_Textbox.text);
        // Set 1's first card has no caption, so its preview label is empty after switching back.
        Assert.Equal("", Card(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void QuestionCountShowsThatManyPanelsAndIsSaved()
    {
        Editor();
        Click("QuestionUp");
        Assert.Equal("6", Shown("Count"));
        Assert.True(Panel(5).gameObject.activeSelf);
        // The part before the first '@' holds set 1's header, where the question count is kept.
        Assert.Contains("Number of Question,6", Read(Csv).Split('@')[0]);
        Click("QuestionDown");
        // Two presses from six leave four, which hides the fifth panel.
        Click("QuestionDown");
        Assert.Equal("4", Shown("Count"));
        Assert.False(Panel(4).gameObject.activeSelf);
        Assert.Contains("Number of Question,4", Read(Csv).Split('@')[0]);
    }

    [Fact]
    public void SetNumberAndQuestionCountStayWithinOneToTen()
    {
        Editor();
        // At set 1, a press down stays at 1.
        Click("SetDown");
        Assert.Equal("1", Shown("SetNumber"));
        // Eleven presses from 1 stop at 10.
        for (int i = 0; i < 11; i++) Click("SetUp");
        Assert.Equal("10", Shown("SetNumber"));
        // Six presses from the default 5 stop at 1, and eleven presses up then stop at 10.
        for (int i = 0; i < 6; i++) Click("QuestionDown");
        Assert.Equal("1", Shown("Count"));
        for (int i = 0; i < 11; i++) Click("QuestionUp");
        Assert.Equal("10", Shown("Count"));
        // Part 10 of the '#' split is set 10's block, because part 0 is the header; the count is
        // stored for the shown set only.
        Assert.Contains("Number of Question,10", Read(Csv).Split('#')[10]);
    }

    [Fact]
    public void CardCountShowsThatManyDropdownsAndPreviewCards()
    {
        Editor();
        // The default four cards show dropdowns 0 to 3 and hide the fifth.
        Assert.True(Panel(0).Dropdowns_Card[3].gameObject.activeSelf);
        Assert.False(Panel(0).Dropdowns_Card[4].gameObject.activeSelf);
        Assert.False(Card(4).gameObject.activeSelf);
        Click("Cards6");
        // The card count applies to every panel, checked here on the tenth.
        Assert.True(Panel(9).Dropdowns_Card[5].gameObject.activeSelf);
        Assert.True(Card(5).gameObject.activeSelf);
        // The chosen count's button turns white and the others turn mid grey.
        Assert.Equal(Color.white, GameObject.Find("Cards6").GetComponent<Image>().color);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), GameObject.Find("Cards4").GetComponent<Image>().color);
        Assert.Contains("Number of Card,6", Read(Csv).Split('@')[0]);
        Click("Cards2");
        Assert.False(Panel(0).Dropdowns_Card[2].gameObject.activeSelf);
        Assert.False(Card(2).gameObject.activeSelf);
        Assert.Contains("Number of Card,2", Read(Csv).Split('@')[0]);
    }

    [Fact]
    public void CardDropdownOffersTheMediaWithThumbnailsAndPreviewsTheChoice()
    {
        Editor();
        var d = Panel(0).Dropdowns_Card[1];
        // Media files are listed by name with Null last, so option 5 empties a card.
        Assert.Equal(new[] { "a.png", "b.jpg", "c.bmp", "d.mp4", "e.mp3", "Null" }, d.options.Select(o => o.text));
        Assert.Equal(new Color32(255, 0, 0, 255), Px(d.options[0].image.texture, 0, 0));
        // JPEG is lossy, so the bottom row of the lime b.jpg is checked against ranges instead of
        // an exact colour.
        var jpg = Px(d.options[1].image.texture, 1, 0);
        Assert.True(jpg.g > 200 && jpg.r < 60 && jpg.b < 60);
        var bmp = d.options[2].image.texture;
        Assert.Equal(new Color32(0, 0, 255, 255), Px(bmp, 2, 0));
        Assert.Equal(new Color32(255, 255, 255, 255), Px(bmp, 2, 2));
        // Movies and sounds get placeholder textures named Movie and Audio instead of decoded
        // frames.
        Assert.Equal(new[] { "Movie", "Audio" }, new[] { d.options[3].image.texture.name, d.options[4].image.texture.name });

        d.value = 2;
        // The caption shows the same texture object that was loaded for the option's thumbnail.
        Assert.Same(bmp, d.captionImage.sprite.texture);
        Assert.Equal(new Color32(255, 255, 255, 255), Px(Card(1).texture, 0, 2));
        Assert.Equal(new Vector2(120, 120), Card(1).GetComponent<RectTransform>().sizeDelta);
        d.value = 3;
        // Replace drops a "src/../" segment that can appear in the player's URL, so only the media
        // path is compared.
        Assert.Equal("file://" + media + "d.mp4", Card(1).GetComponent<VideoPlayer>().url.Replace("src/../", ""));
        var shown = Card(0).texture;
        Panel(1).Dropdowns_Card[1].value = 5; // question 2, its card 2 empty: the movie stops, question 1's picture is destroyed
        Frames();
        Assert.False(Card(1).GetComponent<VideoPlayer>().isPlaying);
        // A destroyed Unity object compares equal to null only through Unity's overloaded ==,
        // which is why Assert.Null is not used.
        Assert.True(shown == null);
        // Clicking question 1's panel shows its previews again.
        Click(Panel(0).gameObject);
        Assert.True(Card(1).enabled);
        d.value = 4;
        Assert.Equal("Audio", Card(1).texture.name);
        d.value = 5;
        Frames();
        // Choosing Null disables both the preview image and its caption text.
        Assert.False(Card(1).enabled);
        Assert.False(Card(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().enabled);
        Assert.Contains("Path,a.png,Null,a.png", Q(0, 0));
    }

    [Fact]
    public void CheckboxesToggleTheFlagsSaveThemAndColourThePreviewOutlines()
    {
        Editor();
        Outline Line(int n) { return Card(n).GetComponent<Outline>(); }
        // By default the right card has a red outline and a selectable wrong card has a green one.
        Assert.Equal(Color.red, Line(0).effectColor);
        Assert.Equal(Color.green, Line(1).effectColor);
        // Unticking Selectable on card 2 hides its tick, saves False in the second field, and
        // removes the outline, since the card is now neither selectable nor right.
        Click(Panel(0).CheckBox_Select[1].gameObject);
        Assert.False(Panel(0).Check_Selectable[1].activeSelf);
        Assert.Contains("Selectable,True,False,True", Q(0, 0));
        Assert.False(Line(1).enabled);
        // Marking the card right shows its outline again, with red for a right answer.
        Click(Panel(0).CheckBox_Answer[1].gameObject);
        Assert.True(Panel(0).Check_Answer[1].activeSelf);
        Assert.Contains("Is_Right,True,True,False", Q(0, 0));
        Assert.True(Line(1).enabled);
        Assert.Equal(Color.red, Line(1).effectColor);
        // Each of the two clicks plays the Change sound once.
        Assert.Equal(2, GameObject.Find("SE_AudioObject").GetComponent<AudioSource>().played.Count(c => c.name == "Change"));
    }

    [Fact]
    public void CaptionsAndQuestionTextAreSavedAndPreviewed()
    {
        Editor();
        // Card index 2 is the fourth field after "Text".
        Edit(Panel(0).Textbox[2], "apple");
        Assert.Contains("Text,,,apple,,,", Q(0, 0));
        Assert.Equal("apple", Card(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Edit(Panel(1).Question_Textbox, "Which one?");
        Assert.Contains("Question Text,Which one?", Q(0, 1));
        // The "Question" label follows the panel that was edited last, which is highlighted
        // yellow.
        Assert.Equal("Which one?", Shown("Question"));
        Assert.Equal(Color.yellow, Panel(1).GetComponent<Image>().color);
        Edit(Panel(2).Textbox[0], "red, round"); // separators and line breaks stay in their own field
        // The text holds a comma, a line break, '#' and '@', the same characters that separate the
        // file's parts, and the checks after reentering expect all of them back unchanged.
        Edit(Panel(2).Question_Textbox, "Which one,\nsaid #1 @ home?");
        Reenter();
        Click("EditOpenButton");
        Assert.Equal("apple", Panel(0).Textbox[2].text);
        Assert.Equal("Which one?", Panel(1).Question_Textbox.text);
        // The comma in card 1's caption does not spill into card 2's field.
        Assert.Equal(new[] { "red, round", "" }, new[] { Panel(2).Textbox[0].text, Panel(2).Textbox[1].text });
        Assert.Equal("Which one,\nsaid #1 @ home?", Panel(2).Question_Textbox.text);
    }

    [Fact]
    public void AnswerCheckIconsFollowTheRightAnswerFlags()
    {
        Editor();
        // The icons are checked only after one more frame.
        Frames();
        // Only the default right card, card 1, shows its check icon.
        Assert.True(Icon(0).activeSelf);
        Assert.False(Icon(1).activeSelf);
        Click(Panel(0).CheckBox_Answer[1].gameObject);
        Frames();
        Assert.True(Icon(1).activeSelf);
        Click("SetUp");
        Frames();
        // Set 2 keeps the default flags, so card 2's icon goes away.
        Assert.False(Icon(1).activeSelf);
    }

    [Fact]
    public void AfterASetSwitchAndReloadEditsGoToTheShownSet()
    {
        Editor();
        Click("SetUp");
        Click("SetUp");
        Edit(Panel(0).Question_Textbox, "third");
        // The static set number survives reentering, so set 3 is shown again.
        Reenter();
        Assert.Equal("3", Shown("SetNumber"));
        Assert.Equal("third", Panel(0).Question_Textbox.text);
        Edit(Panel(0).Textbox[1], "cap");
        // Index 2 is set 3, and set 1's block stays empty.
        Assert.Contains("Text,,cap,,,,", Q(2, 0));
        Assert.Contains("Text,,,,,,", Q(0, 0));
        // The in-memory data for set 1 is not changed either.
        Assert.Equal("", Save_Process_Class.Data_Set[0].questions[0].Texts[1]);
    }

    [Fact]
    public void NullStaysHiddenAfterReloadWhileAMissingFileFallsBackToTheFirst()
    {
        Editor();
        Panel(0).Dropdowns_Card[1].value = 5;
        // Index 3 is d.mp4, which is deleted before reentering.
        Panel(0).Dropdowns_Card[2].value = 3;
        File.Delete(media + "d.mp4");
        Reenter();
        Assert.Equal("Null", Panel(0).Dropdowns_Card[1].captionText.text);
        Assert.False(Card(1).enabled);
        // A missing file is shown as the first option, while a saved Null stays Null.
        Assert.Equal("a.png", Panel(0).Dropdowns_Card[2].captionText.text);
    }

    [Fact]
    public void QuestionSoundsAreChosenSavedListenedToAndPlayed()
    {
        File.WriteAllBytes(media + "f.ogg", new byte[16]);
        string file = "YOUR_RESOURCES/SaveData/AudioData.csv";
        File.WriteAllText(Path.Combine(Root, file), ""); // an empty file is made anew, as a missing one is
        Editor();
        // Nine commas give ten empty fields, one for each sound slot, Sound0 to Sound9.
        Assert.Equal(",,,,,,,,,", Read(file).Trim());
        var drop = Drop("Sounds/Sound2");
        // Only audio files are listed here, and Null comes first instead of last.
        Assert.Equal(new[] { "Null", "e.mp3", "f.ogg" }, drop.options.Select(o => o.text));
        drop.value = 1;
        // Field 2 belongs to Sound2 and ends with the chosen file's name.
        Assert.EndsWith("e.mp3", Read(file).Trim().Split(',')[2]);
        var source = GameObject.Find("Sounds").GetComponent<AudioSource>();
        Click("Sounds/Listen0");
        // Listen0 has no sound chosen, so nothing plays.
        Assert.Empty(source.played);
        Click("Sounds/Listen2");
        Assert.Equal("e", source.played.Single().name);
        Reenter();
        Assert.Equal("e.mp3", Drop("Sounds/Sound2").captionText.text);

        var player = Object.FindObjectOfType<Audio_SetSound>();
        // Slot 1 is empty and plays nothing, so Single proves that only slot 2's sound was played.
        player.Play_Sound(1);
        player.Play_Sound(2);
        Frames(3);
        Assert.Equal("e", player.GetComponent<AudioSource>().played.Single().name);
    }

    [Fact]
    public void LegacyFourChoiceEditorLoadsChangesAndSavesTheChosenSetsFile()
    {
        // SaveFile0's contents are kept so they can be compared after the edits to SaveFile1.
        string file = "YOUR_RESOURCES/SaveData/SaveFile1.csv", first = Read("YOUR_RESOURCES/SaveData/SaveFile0.csv");
        Editor();
        Assert.Equal("blank.bmp", Drop("LegacyEditor/Card13").captionText.text);
        Assert.Equal("", GameObject.Find("LegacyEditor/Text3").GetComponent<InputField>().text);

        // Index 1 makes SaveFile1 the file that later changes are written to.
        Drop("LegacyEditor/SaveTo").value = 1;
        Drop("LegacyEditor/Card13").value = 2;
        Drop("LegacyEditor/QuestionCard3").value = 2;
        Edit(GameObject.Find("LegacyEditor/Text3").GetComponent<InputField>(), "Q4");
        // Marks card 2 of row 3 as right.
        Object.FindObjectOfType<Choice_Manager>().Set_IsRight(3, 2, true);
        // The fourth line holds row 3, with card paths in fields 1 and 4, then four right flags
        // and the question text.
        string[] row = File.ReadAllLines(Path.Combine(Root, file))[3].Split(',');
        Assert.EndsWith("/c.bmp", row[1]);
        Assert.EndsWith("/c.bmp", row[4]);
        Assert.Equal(new[] { "TRUE", "FALSE", "TRUE", "FALSE", "Q4" }, row.Skip(5));
        Assert.Equal(first, Read("YOUR_RESOURCES/SaveData/SaveFile0.csv"));
        Reenter(); // the set chosen last is chosen again
        Frames();
        Assert.Equal("c.bmp", Drop("LegacyEditor/Card13").captionText.text);
        Assert.Equal("c.bmp", Drop("LegacyEditor/QuestionCard3").captionText.text);
        Assert.Equal("Q4", GameObject.Find("LegacyEditor/Text3").GetComponent<InputField>().text);
        Assert.True(Object.FindObjectOfType<Choice_Manager>().Is_Right[3][2]);
        Drop("LegacyEditor/SaveTo").value = 0; // the question texts follow the set
        Frames();
        Assert.Equal("blank.bmp", Drop("LegacyEditor/Card13").captionText.text);
        Assert.Equal("", GameObject.Find("LegacyEditor/Text3").GetComponent<InputField>().text);
    }

    [Fact]
    public void WithTheShippedFilesAQuizStartThrowsNothing_TheLegacyPickerShowsTheSavedCardThenTheChosenOne()
    {
        FromRepo("src/Savedata/SaveFile0.txt");
        FromRepo("YOUR_RESOURCES/Selection/blank.bmp");
        Editor();
        // No exception is logged while the quiz starts with the shipped legacy files.
        Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Exception: "));
        var drop = Drop("LegacyEditor/Picker");
        var image = GameObject.Find("LegacyEditor/PickerImage").GetComponent<RawImage>();
        // The options are sorted here because their listed order is not checked.
        Assert.Equal(new[] { "a.png", "b.jpg", "blank.bmp", "c.bmp" }, drop.options.Select(o => o.text).OrderBy(t => t));
        // Before any choice, the picker shows the saved card, a texture one pixel wide.
        Assert.Equal(1, image.texture.width);
        drop.value = 1;
        Frames();
        // A height of 4 matches the 2x4 b.jpg, the option at index 1.
        Assert.Equal(4, image.texture.height);
        Assert.Equal("b.jpg", drop.captionText.text);
    }

    [Fact]
    public void ThumbnailMakerListsTheMoviesOfItsFolderAndMakesAMissingOne()
    {
        // The folder name is used exactly as the thumbnail maker expects it.
        string folder = Path.Combine(Root, "YOUR_RESOURCES/Slection/");
        Editor();
        // The folder is created on start when it is missing.
        Assert.True(Directory.Exists(folder));
        foreach (var f in new[] { "m.mp4", "n.mov", "p.png" }) File.WriteAllBytes(folder + f, new byte[4]);
        // Reentering makes the maker scan the folder again, this time with the new files.
        Reenter();
        var files = (string[])Object.FindObjectOfType<Create_Thumbnail>().Get("movie_files");
        // The private list holds the two movies, .mov first, and leaves out the picture.
        Assert.Equal(new[] { "n.mov", "m.mp4" }, files.Select(Path.GetFileName));
    }
}
