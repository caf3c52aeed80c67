/*
 * Keeps game-wide static state: the current game, every loaded language list, the selected
 * language (null until set), and two local service objects.
 */
using System.Collections.Generic;
using Assets.Storage.RapidWordSweeper;

class GameData
{
  public static GameInfo currentGame = new GameInfo();
  public static List<LanguageList> languageLists = new List<LanguageList>();
  public static LanguageList currentLanguage = null;
    
  public static LocalServices rapidWordSweeperServices = new LocalServices();
  public static Assets.Storage.User.LocalServices userLocalServices = new Assets.Storage.User.LocalServices();
}
