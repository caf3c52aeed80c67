using LitJson;
using UnityEngine;
using Assets.Storage.General;
using Assets.Storage.LoginServer;
using Assets.Storage.RapidWordSweeper;
using Assets.Storage.RapidWordSweeper.Data;

public class GameSpecific2 : GameSpecific
{

}
