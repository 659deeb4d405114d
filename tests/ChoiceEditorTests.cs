// Issue 7: the picture-choice quiz's set editor (cards, answers, captions, sounds) and the legacy editors, on
// scenes built as the editor's scene files would be, with media made here in YOUR_RESOURCES/Selection.
using System.Collections.Generic;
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

public class ChoiceEditorTests : GameTest
{
    const string Csv = "YOUR_RESOURCES/Temp/selectfile_20220308.csv";
    readonly string media;
    QuestionPanelCotroller[] panels;
    GameObject display;
    GameObject[] icons;
    Texture audioCard;

    public ChoiceEditorTests()
    {
        typeof(Save_Process_Class).GetProperty("this_Setnumber").SetValue(null, 0);
        media = Path.Combine(Root, "YOUR_RESOURCES/Selection/");
        Directory.CreateDirectory(media);
        Directory.CreateDirectory(Path.Combine(Root, "YOUR_RESOURCES/SaveData"));
        Picture("a.png", 4, 2, D.Color.Red, D.Imaging.ImageFormat.Png);
        Picture("b.jpg", 2, 4, D.Color.Lime, D.Imaging.ImageFormat.Jpeg);
        Picture("c.bmp", 3, 3, D.Color.Blue, D.Imaging.ImageFormat.Bmp);
        File.WriteAllBytes(media + "d.mp4", new byte[16]);
        File.WriteAllBytes(media + "e.mp3", new byte[16]);
    }

    /// <summary>A picture of one colour with a white top row.</summary>
    void Picture(string name, int w, int h, D.Color c, D.Imaging.ImageFormat f)
    {
        using (var b = new D.Bitmap(w, h))
        {
            for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) b.SetPixel(x, y, y == 0 ? D.Color.White : c);
            b.Save(media + name, f);
        }
    }

    static Color32 Px(Texture t, int x, int y) { return ((Texture2D)t).GetPixels32()[y * t.width + x]; }
    static TextMeshProUGUI Tmp(string name) { return Obj(name, null, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>(); }
    static string Shown(string name) { return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text; }
    static Dropdown Drop(string name, GameObject parent)
    {
        var d = Obj(name, parent, typeof(Dropdown)).GetComponent<Dropdown>();
        d.captionText = Obj("Label", d.gameObject, typeof(Text)).GetComponent<Text>();
        d.captionImage = Obj("Icon", d.gameObject, typeof(Image)).GetComponent<Image>();
        return d;
    }
    static void Edit(InputField f, string s) { f.text = s; f.onEndEdit.Invoke(s); Frames(); }
    RawImage Card(int n) { return display.transform.GetChild(n).GetComponent<RawImage>(); }
    /// <summary>The file's block of a question of a set.</summary>
    string Q(int set, int question) { return Read(Csv).Split('#')[set + 1].Split('@')[question + 1]; }

    /// <summary>The set editor: question panels, the preview, the set, question and card counts.</summary>
    void Editor()
    {
        Load("ChoiceScene", () =>
        {
            var se = Obj("SE_AudioObject", null, typeof(AudioSource)).GetComponent<AudioSource>();
            var parent = Obj("QuestionPanels");
            panels = new QuestionPanelCotroller[10];
            for (int q = 0; q < 10; q++)
            {
                var p = Obj("Question" + q, parent, typeof(Image), typeof(Button));
                var c = panels[q] = p.AddComponent<QuestionPanelCotroller>();
                for (int n = 0; n < 6; n++)
                {
                    c.CheckBox_Select[n] = Button("Select" + n, p);
                    c.Check_Selectable[n] = Obj("Check", c.CheckBox_Select[n].gameObject);
                    c.CheckBox_Answer[n] = Button("Answer" + n, p);
                    c.Check_Answer[n] = Obj("Check", c.CheckBox_Answer[n].gameObject);
                    c.Dropdowns_Card[n] = Drop("Card" + n, p);
                    c.Textbox[n] = Obj("Caption" + n, p, typeof(InputField)).GetComponent<InputField>();
                }
                c.Question_Textbox = Obj("QuestionText", p, typeof(InputField)).GetComponent<InputField>();
            }
            display = Obj("Display");
            for (int n = 0; n < 6; n++)
            {
                var card = Obj("Preview" + n, display, typeof(RawImage), typeof(VideoPlayer), typeof(Outline));
                card.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 120);
                Obj("Caption", card, typeof(TextMeshProUGUI));
            }
            icons = new[] { Obj("Icon0"), Obj("Icon1") };
            Obj("QuestionNumber").AddComponent<Manager_QuestionNumber>().Set("Text_QuestionNumber", Tmp("Count"))
                .Set("Button_DownNumber", Button("QuestionDown", null)).Set("Button_UpNumber", Button("QuestionUp", null))
                .Set("Parent_QuestionPanel", parent).Set("se_Button", new AudioClip { name = "Button" });
            Obj("SaveProcess").AddComponent<Save_Process_Class>();
            Obj("Options", null, typeof(AudioSource)).AddComponent<Dropdown_Option>().Set("SE_AudioSouce", se).Set("Parent_Panel", parent)
                .Set("Movie_Icon", Sprite.Create(new Texture2D(1, 1) { name = "Movie" }, new Rect(0, 0, 1, 1), Vector2.zero))
                .Set("Audio_Icon", Sprite.Create(new Texture2D(1, 1) { name = "Audio" }, new Rect(0, 0, 1, 1), Vector2.zero));
            Obj("Selectables").AddComponent<Save_Selectable>().Set("Parent_QuestionPanel", parent).Set("Display", display)
                .Set("se_Change", new AudioClip { name = "Change" });
            Obj("Captions").AddComponent<OptiontextManager>().Set("Parent_Panel", parent);
            Obj("QuestionTexts").AddComponent<QuestionTextController>().Set("parent_PanelObject", parent);
            Obj("CardNumber").AddComponent<CardNumberController>().Set("Palent_QuestionPanel", parent)
                .Set("button_2Panel", Button("Cards2", null)).Set("button_4Panel", Button("Cards4", null)).Set("button_6Panel", Button("Cards6", null));
            Obj("Preview", null, typeof(AudioSource)).AddComponent<Preview_Controller>().Set("AudioSouce_SE", se)
                .Set("Parent_Panel", parent).Set("Display", display).Set("Audio_Card", audioCard = new Texture2D(2, 1)).Set("questionText", Tmp("Question"));
            Obj("SelectSet").AddComponent<Select_SET>().Set("Number_Display", Tmp("SetNumber"))
                .Set("DownButton", Button("SetDown", null)).Set("UpButton", Button("SetUp", null)).Set("audioSource", se);
            Obj("Panels").AddComponent<DisplayController>().Set("Parent_Object", parent);
            for (int n = 0; n < 2; n++)
                Obj("AnswerIcon" + n).AddComponent<Answer_CheckBox>().Set("Card_Number", n).Set("CheckIcon", icons[n]);
        });
        Frames();
    }

    [Fact]
    public void FirstStartWritesTenSetsOfTenQuestionsAndEveryEditRewritesIt()
    {
        Editor();
        string text = Read(Csv);
        Assert.Equal(10, text.Count(c => c == '#'));
        Assert.Equal(100, text.Count(c => c == '@'));
        Assert.Contains("Is_Right,True,False,False,False,False,False", Q(9, 9));
        Assert.Equal("問題文", panels[0].Question_Textbox.text);
        Assert.Equal("a.png", panels[0].Dropdowns_Card[0].captionText.text);
        Assert.Equal("5", Shown("Count"));
        Assert.True(panels[4].gameObject.activeSelf);
        Assert.False(panels[5].gameObject.activeSelf);
        Assert.Equal(new Color32(255, 0, 0, 255), Px(Card(0).texture, 0, 0));

        panels[0].Dropdowns_Card[1].value = 2;
        Assert.Contains("Path,a.png,c.bmp,a.png,a.png,a.png,a.png", Q(0, 0));
        SceneManager.Load("ChoiceScene");
        Frames();
        Assert.Equal("c.bmp", panels[0].Dropdowns_Card[1].captionText.text);
    }

    [Fact]
    public void SetNumberSwitchesTheShownSet()
    {
        Editor();
        Edit(panels[0].Question_Textbox, "first");
        Click("SetUp");
        Assert.Equal("2", Shown("SetNumber"));
        Assert.Equal("問題文", panels[0].Question_Textbox.text);
        Assert.Equal("問題文", Shown("Question"));
        Edit(panels[0].Textbox[0], "two");
        Assert.Contains("Text,two,,,,,", Q(1, 0));
        Assert.Contains("Text,,,,,,", Q(0, 0));
        Click("SetDown");
        Assert.Equal("1", Shown("SetNumber"));
        Assert.Equal("first", panels[0].Question_Textbox.text);
        Assert.Equal("", display.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void QuestionCountShowsThatManyPanelsAndIsSaved()
    {
        Editor();
        Click("QuestionUp");
        Assert.Equal("6", Shown("Count"));
        Assert.True(panels[5].gameObject.activeSelf);
        Assert.Contains("Number of Question,6", Read(Csv).Split('@')[0]);
        Click("QuestionDown");
        Click("QuestionDown");
        Assert.Equal("4", Shown("Count"));
        Assert.False(panels[4].gameObject.activeSelf);
        Assert.Contains("Number of Question,4", Read(Csv).Split('@')[0]);
    }

    [Fact]
    public void SetNumberAndQuestionCountStayWithinOneToTen()
    {
        Editor();
        Click("SetDown");
        Assert.Equal("1", Shown("SetNumber"));
        for (int i = 0; i < 11; i++) Click("SetUp");
        Assert.Equal("10", Shown("SetNumber"));
        for (int i = 0; i < 6; i++) Click("QuestionDown");
        Assert.Equal("1", Shown("Count"));
        for (int i = 0; i < 11; i++) Click("QuestionUp");
        Assert.Equal("10", Shown("Count"));
        Assert.Contains("Number of Question,10", Read(Csv).Split('#')[10]);
    }

    [Fact]
    public void CardCountShowsThatManyDropdownsAndPreviewCards()
    {
        Editor();
        Assert.True(panels[0].Dropdowns_Card[3].gameObject.activeSelf);
        Assert.False(panels[0].Dropdowns_Card[4].gameObject.activeSelf);
        Assert.False(Card(4).gameObject.activeSelf);
        Click("Cards6");
        Assert.True(panels[9].Dropdowns_Card[5].gameObject.activeSelf);
        Assert.True(Card(5).gameObject.activeSelf);
        Assert.Equal(Color.white, GameObject.Find("Cards6").GetComponent<Image>().color);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), GameObject.Find("Cards4").GetComponent<Image>().color);
        Assert.Contains("Number of Card,6", Read(Csv).Split('@')[0]);
        Click("Cards2");
        Assert.False(panels[0].Dropdowns_Card[2].gameObject.activeSelf);
        Assert.False(Card(2).gameObject.activeSelf);
        Assert.Contains("Number of Card,2", Read(Csv).Split('@')[0]);
    }

    [Fact]
    public void CardDropdownOffersTheMediaWithThumbnailsAndPreviewsTheChoice()
    {
        Editor();
        var d = panels[0].Dropdowns_Card[1];
        Assert.Equal(new[] { "a.png", "b.jpg", "c.bmp", "d.mp4", "e.mp3", "Null" }, d.options.Select(o => o.text));
        Assert.Equal(new Color32(255, 0, 0, 255), Px(d.options[0].image.texture, 0, 0));
        var jpg = Px(d.options[1].image.texture, 1, 0);
        Assert.True(jpg.g > 200 && jpg.r < 60 && jpg.b < 60);
        var bmp = d.options[2].image.texture;
        Assert.Equal(new Color32(0, 0, 255, 255), Px(bmp, 2, 0));
        Assert.Equal(new Color32(255, 255, 255, 255), Px(bmp, 2, 2));
        Assert.Equal(new[] { "Movie", "Audio" }, new[] { d.options[3].image.texture.name, d.options[4].image.texture.name });

        d.value = 2;
        Assert.Same(bmp, d.captionImage.sprite.texture);
        Assert.Equal(new Color32(255, 255, 255, 255), Px(Card(1).texture, 0, 2));
        Assert.Equal(new Vector2(120, 120), Card(1).GetComponent<RectTransform>().sizeDelta);
        d.value = 3;
        Assert.Equal("file://" + media + "d.mp4", Card(1).GetComponent<VideoPlayer>().url.Replace("src/../", ""));
        Assert.True(Card(1).enabled);
        d.value = 4;
        Assert.Same(audioCard, Card(1).texture);
        d.value = 5;
        Frames();
        Assert.False(Card(1).enabled);
        Assert.False(Card(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().enabled);
        Assert.Contains("Path,a.png,Null,a.png", Q(0, 0));
    }

    [Fact]
    public void CheckboxesToggleTheFlagsSaveThemAndColourThePreviewOutlines()
    {
        Editor();
        Outline Line(int n) { return Card(n).GetComponent<Outline>(); }
        Assert.Equal(Color.red, Line(0).effectColor);
        Assert.Equal(Color.green, Line(1).effectColor);
        Click(panels[0].CheckBox_Select[1].gameObject);
        Assert.False(panels[0].Check_Selectable[1].activeSelf);
        Assert.Contains("Selectable,True,False,True", Q(0, 0));
        Assert.False(Line(1).enabled);
        Click(panels[0].CheckBox_Answer[1].gameObject);
        Assert.True(panels[0].Check_Answer[1].activeSelf);
        Assert.Contains("Is_Right,True,True,False", Q(0, 0));
        Assert.True(Line(1).enabled);
        Assert.Equal(Color.red, Line(1).effectColor);
        Assert.Equal(2, GameObject.Find("SE_AudioObject").GetComponent<AudioSource>().played.Count(c => c.name == "Change"));
    }

    [Fact]
    public void CaptionsAndQuestionTextAreSavedAndPreviewed()
    {
        Editor();
        Edit(panels[0].Textbox[2], "apple");
        Assert.Contains("Text,,,apple,,,", Q(0, 0));
        Assert.Equal("apple", Card(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Edit(panels[1].Question_Textbox, "Which one?");
        Assert.Contains("Question Text,Which one?", Q(0, 1));
        Assert.Equal("Which one?", Shown("Question"));
        Assert.Equal(Color.yellow, panels[1].GetComponent<Image>().color);
    }

    [Fact]
    public void AnswerCheckIconsFollowTheRightAnswerFlags()
    {
        Editor();
        Frames();
        Assert.True(icons[0].activeSelf);
        Assert.False(icons[1].activeSelf);
        Click(panels[0].CheckBox_Answer[1].gameObject);
        Frames();
        Assert.True(icons[1].activeSelf);
        Click("SetUp");
        Frames();
        Assert.False(icons[1].activeSelf);
    }

    [Fact]
    public void AfterASetSwitchAndReloadEditsGoToTheShownSet()
    {
        Editor();
        Click("SetUp");
        Click("SetUp");
        Edit(panels[0].Question_Textbox, "third");
        SceneManager.Load("ChoiceScene");
        Frames();
        Assert.Equal("3", Shown("SetNumber"));
        Assert.Equal("third", panels[0].Question_Textbox.text);
        Edit(panels[0].Textbox[1], "cap");
        Assert.Contains("Text,,cap,,,,", Q(2, 0));
        Assert.Contains("Text,,,,,,", Q(0, 0));
        Assert.Equal("", Save_Process_Class.Data_Set[0].questions[0].Texts[1]);
    }

    [Fact]
    public void NullStaysHiddenAfterReloadWhileAMissingFileFallsBackToTheFirst()
    {
        Editor();
        panels[0].Dropdowns_Card[1].value = 5;
        panels[0].Dropdowns_Card[2].value = 3;
        File.Delete(media + "d.mp4");
        SceneManager.Load("ChoiceScene");
        Frames();
        Assert.Equal("Null", panels[0].Dropdowns_Card[1].captionText.text);
        Assert.False(Card(1).enabled);
        Assert.Equal("a.png", panels[0].Dropdowns_Card[2].captionText.text);
    }

    [Fact]
    public void QuestionSoundsAreChosenSavedListenedToAndPlayed()
    {
        File.WriteAllBytes(media + "f.ogg", new byte[16]);
        var drops = new Dropdown[10];
        var listen = new Button[10];
        SceneManager.Register("SoundEdit", () =>
        {
            var root = Obj("Sounds", null, typeof(AudioSource));
            for (int q = 0; q < 10; q++) { drops[q] = Drop("Sound" + q, root); listen[q] = Button("Listen" + q, root); }
            root.AddComponent<SaveProcess_Audio>().Set("sound_Dropdown", drops).Set("Listen_Button", listen);
        });
        SceneManager.Load("SoundEdit");
        Frames();
        string file = "YOUR_RESOURCES/SaveData/AudioData.csv";
        Assert.Equal(",,,,,,,,,", Read(file).Trim());
        Assert.Equal(new[] { "Null", "e.mp3", "f.ogg" }, drops[2].options.Select(o => o.text));
        drops[2].value = 1;
        Assert.EndsWith("e.mp3", Read(file).Trim().Split(',')[2]);
        var source = GameObject.Find("Sounds").GetComponent<AudioSource>();
        Click(listen[0].gameObject);
        Assert.Empty(source.played);
        Click(listen[2].gameObject);
        Assert.Equal("e", source.played.Single().name);
        SceneManager.Load("SoundEdit");
        Frames();
        Assert.Equal("e.mp3", drops[2].captionText.text);

        Load("SoundPlay", () => Obj("Player", null, typeof(AudioSource)).AddComponent<Audio_SetSound>());
        Frames();
        var player = Object.FindObjectOfType<Audio_SetSound>();
        player.Play_Sound(1);
        player.Play_Sound(2);
        Frames(3);
        Assert.Equal("e", player.GetComponent<AudioSource>().played.Single().name);
    }

    [Fact]
    public void LegacyFourChoiceEditorLoadsChangesAndSavesItsFile()
    {
        string file = "YOUR_RESOURCES/SaveData/SaveFile0.csv";
        File.WriteAllLines(Path.Combine(Root, file), Enumerable.Repeat("a.png,a.png,a.png,a.png,b.jpg,TRUE,FALSE,FALSE,FALSE,NULL", 10));
        Dropdown[] cards = new Dropdown[40], questions = new Dropdown[10];
        var texts = new InputField[10];
        SceneManager.Register("Legacy", () =>
        {
            var root = Obj("Editor");
            var save = Drop("SaveTo", root);
            save.AddOptions(new List<string> { "Set01", "Set02" });
            var m = root.AddComponent<Choice_Manager>();
            for (int n = 0; n < 40; n++) { int k = n; cards[n] = Drop("Card" + n, root); cards[n].onValueChanged.AddListener(v => m.Select_Dropdown(k)); }
            for (int q = 0; q < 10; q++)
            {
                int k = q;
                questions[q] = Drop("QuestionCard" + q, root);
                questions[q].onValueChanged.AddListener(v => m.Select_Answer(k));
                texts[q] = Obj("Text" + q, root, typeof(InputField)).GetComponent<InputField>();
                texts[q].onEndEdit.AddListener(s => m.Decision_Question_Text(k));
            }
            m.Set("CARD_dropdown", cards).Set("Question_DropDown", questions).Set("Save_Dropdown", save).Set("Question_TextBox", texts);
        });
        SceneManager.Load("Legacy");
        Frames();
        Assert.Equal("a.png", cards[13].captionText.text);
        Assert.Equal("b.jpg", questions[3].captionText.text);
        Assert.Equal("", texts[3].text);

        cards[13].value = 2;
        questions[3].value = 2;
        Edit(texts[3], "Q4");
        Object.FindObjectOfType<Choice_Manager>().Set_IsRight(3, 2, true);
        string[] row = File.ReadAllLines(Path.Combine(Root, file))[3].Split(',');
        Assert.EndsWith("/c.bmp", row[1]);
        Assert.EndsWith("/c.bmp", row[4]);
        Assert.Equal(new[] { "TRUE", "FALSE", "TRUE", "FALSE", "Q4" }, row.Skip(5));
        SceneManager.Load("Legacy");
        Frames();
        Assert.Equal("c.bmp", cards[13].captionText.text);
        Assert.Equal("Q4", texts[3].text);
        Assert.True(Object.FindObjectOfType<Choice_Manager>().Is_Right[3][2]);
    }

    [Fact]
    public void LegacyPickerShowsTheSavedCardThenTheChosenOne()
    {
        Directory.CreateDirectory(Path.Combine(Root, "src/Savedata"));
        File.WriteAllText(Path.Combine(Root, "src/Savedata/SaveFile0.txt"), "old/a.png,old/c.bmp\n");
        RawImage image = null;
        Load("Picker", () =>
        {
            image = Obj("Image", null, typeof(RawImage)).GetComponent<RawImage>();
            var d = Drop("Picker", null);
            var pick = d.gameObject.AddComponent<LoadImage>().Set("CARD_Num", 1).Set("rawImage", image);
            d.onValueChanged.AddListener(v => pick.OnSelected());
        });
        Frames();
        var drop = GameObject.Find("Picker").GetComponent<Dropdown>();
        Assert.Equal(new[] { "a.png", "b.jpg", "c.bmp" }, drop.options.Select(o => o.text));
        Assert.Equal(new Color32(0, 0, 255, 255), Px(image.texture, 0, 0));
        drop.value = 1;
        Frames();
        Assert.Equal(4, image.texture.height);
        Assert.Equal("c.bmp", drop.captionText.text);
    }

    [Fact]
    public void ThumbnailMakerListsTheMoviesOfItsFolderAndMakesAMissingOne()
    {
        string folder = Path.Combine(Root, "YOUR_RESOURCES/Slection/");
        Load("Thumbs", () => Obj("Thumbs").AddComponent<Create_Thumbnail>());
        Frames();
        Assert.True(Directory.Exists(folder));
        foreach (var f in new[] { "m.mp4", "n.mov", "p.png" }) File.WriteAllBytes(folder + f, new byte[4]);
        SceneManager.Load("Thumbs");
        Frames();
        var files = (string[])Object.FindObjectOfType<Create_Thumbnail>().Get("movie_files");
        Assert.Equal(new[] { "n.mov", "m.mp4" }, files.Select(Path.GetFileName));
    }
}
