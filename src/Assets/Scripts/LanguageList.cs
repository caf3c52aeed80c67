/*
 * Builds a word list for one language and dictionary, counting how often each letter is used, and
 * saves it to and reads it from JSON. AddWord feeds both the word list and the letter counts, and
 * Save sorts the words and then writes the whole object. LoadFast parses everything except the
 * words array and keeps the raw text, so LoadWords can deserialize the full list later.
 * GetRandomCharacter picks letters in proportion to the stored counts.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using LitJson;

class LanguageList
{
  public int totalLetters = 0;
  public string language = string.Empty;
  public string dictionaryName = string.Empty;
  public SortedDictionary<string, int> letterUsage = new SortedDictionary<string, int>();
  public List<string> words = new List<string>();
  public string text = string.Empty;

  public LanguageList()
  {
  }

  public LanguageList(string language, string dictionaryName)
  {
    this.language = language;
    this.dictionaryName = dictionaryName;
  }

  public void AddWord(string word)
  {
    words.Add(word);
    foreach (char letter in word)
    {
      int count = 0;
      if (!letterUsage.TryGetValue(letter.ToString(), out count))
      {
        count = 0;
      }
      // Every occurrence counts, so "noon" adds 2 to n and 2 to o, and totalLetters grows by the
      // word's length.
      letterUsage[letter.ToString()] = count + 1;
      totalLetters += 1;
    }
  }

  public void Save()
  {
    words.Sort();
    StreamWriter writer = new StreamWriter(language + "-" + dictionaryName + ".json");
    writer.Write(JsonMapper.ToJson(this));
    writer.Close();
  }

  public LanguageList LoadWords()
  {
    JsonData jsonInstance = new JsonData(JsonType.Array);
    return JsonMapper.ToObject<LanguageList>(text, jsonInstance);
  }

  public static LanguageList LoadFast(string text)
  {
    JsonData jsonInstance = new JsonData(JsonType.Array);
    int startIndex = text.IndexOf("\"words\":");
    startIndex = text.IndexOf("[", startIndex) + 1;
    int endIndex = text.IndexOf("]", startIndex);
    // Removes everything between the words array's brackets, so "words":["a","b"] becomes
    // "words":[] and the large array is not parsed.
    string newText = text.Substring(0, startIndex) + text.Substring(endIndex, text.Length - endIndex);
    LanguageList languageList = JsonMapper.ToObject<LanguageList>(newText, jsonInstance);
    languageList.text = text;
    return languageList;
  }

  public char GetRandomCharacter(float random)
  {
    int count = 0;
    // Maps random, expected in 0 to 1, onto running totals in key order: with a=2, b=3 and random
    // 0.5, randomLetter is 2, which does not fall under a's total of 2 but does under 5, so b is
    // returned.
    int randomLetter = (int)(random * totalLetters);
    foreach (var key in letterUsage)
    {
      count += key.Value;
      if (randomLetter < count)
      {
        return key.Key[0];
      }
    }
    // Reached when random is 1 or more, or when no letters were counted.
    return ' ';
  }
}
