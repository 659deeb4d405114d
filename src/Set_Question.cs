/*
 * Defines the plain data records for a question set. A Question holds its text and parallel
 * arrays, with the right/wrong answers stored as strings. A Set holds its question and card counts
 * next to its questions array.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using BayatGames.SaveGameFree;
using UnityEngine.Rendering;

//問題のデータ構造--------------------
public struct Question
{
    //問題文
    public string question_Text;
    //画像のエイリアス
    public string[] Image_Names;
    //問題文が入る回答の配列
    public string[] Selectables;
    //問題の答え(bool)
    public string[] Is_Rights;
    //回答欄テキスト
    public string[] Texts;


    //コンストラクタ
    public Question(string question_text, string[] image_names, string[] selectables, string[] is_rights,string[] texts)
    {
        question_Text = question_text;
        Image_Names = image_names;
        Selectables = selectables;
        Is_Rights = is_rights;
        // The arrays are stored as given, with no length checks.
        Texts = texts;
    }
}




//セットのデータ構造
public struct Set
{
    //問題数
    public int Number_Of_Question;
    //選択肢の数
    public int Number_Of_Card;

    //問題
    public Question[] questions;

    //コンストラクタ
    public Set(Question[] values,int question_number,int card_number)
    {
        Number_Of_Question = question_number;
        Number_Of_Card = card_number;
        // Nothing checks that Number_Of_Question matches questions.Length.
        questions = values;

    }
}
