/*
 * Adds nothing: a subclass that reuses all of GameSpecific unchanged.
 */
using LitJson;
using UnityEngine;
using Assets.Storage.General;
using Assets.Storage.RapidWordSweeper;
using static Assets.Storage.RapidWordSweeper.Data;

public class GameSpecific2 : GameSpecific
{

}
