/*
 * Holds static build settings: a fixed build timestamp, a read-only game version, and a changeable
 * current version that starts equal to it.
 */
using System;

public class BuildInfo
{
  public static DateTime time = new DateTime(2014, 6, 10, 19, 12, 50);
  public static readonly Assets.Storage.General.GameVersion version = Assets.Storage.General.GameVersion.User;
  public static Assets.Storage.General.GameVersion currentVersion = version;
}
