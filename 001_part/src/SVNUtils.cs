/*
 * Turns level and road-mask operations into RCS calls against a working copy in the current
 * directory's SVN folder. Each public method forwards to LaunchSvnClient with a private command
 * value, a level number, an optional commit comment and an extra argument string. LaunchSvnClient
 * builds the file path from these and returns RCS's result. Level files are SVN/Levels/<level>.txt
 * and road masks SVN/RoadMasks/<level>.png. The out message stays empty for every command except
 * GetLockedFiles, which puts the newline-joined locked file list in it.
 */
using System;
using UnityEngine;

using Debug = UnityEngine.Debug;

public class SVNUtils {

    public const string ResourcesSpriteSetConfigs_repository = "https://203.0.113.10/svn/Cavemen/trunk/dev/UnityResources/SpriteSets";
    public const string ResourcesSpriteSetGraphics_repository = "https://203.0.113.10/svn/Cavemen/trunk/dev/UnityResources/Graphics";
    public const string Tools_repository = "https://203.0.113.10/svn/SqueletteRising/trunk/Tools/TextureImporter/Tools";
    public const string SpriteSheetImport_repository = "https://203.0.113.10/svn/Cavemen/trunk/graphic/SpriteSheets";
    /// <summary>
    /// Checked out into &lt;current directory&gt;/SVN; its Levels subfolder is what GetLockedFiles
    /// queries.
    /// </summary>
    public const string LevelAndConfigs_repository = "https://203.0.113.10/svn/Cavemen/trunk/dev/LevelEditor_Structure";
    /// <summary>
    /// Both begin and end with a slash, so they join straight onto Environment.CurrentDirectory and
    /// the level number: level 12 gives &lt;current directory&gt;/SVN/Levels/12.txt.
    /// </summary>
    public const string LevelsLocalSvnDirectory = "/SVN/Levels/";
    public const string RoadsLocalSvnDirectory = "/SVN/RoadMasks/";
    private enum SVN_Command {
        Checkout = 0,
        Update = 1,
        CommitLevel = 2,
        LockLevel = 3,
        ForceLockLevel = 4,
        UnlockLevel = 5,
        AddLevel = 6,
        DeleteLevel = 7,
        RevertLevel = 8,
        GetLockedFiles = 9,
        MoveFile = 10,
        CommitRoad = 11,
        AddRoad = 12,
        DeleteRoad = 13,
    }

    public static bool CheckoutSvnDatas(out string message) {
        return LaunchSvnClient(SVN_Command.Checkout, 0, out message, string.Empty, string.Empty);
    }

    public static bool UpdateSvnDatas(out string message) {
        return LaunchSvnClient(SVN_Command.Update, 0, out message, string.Empty, string.Empty);
    }

    public static bool CommitLevel(int level, out string message, string comment) {
        return LaunchSvnClient(SVN_Command.CommitLevel, level, out message, comment, string.Empty);
    }

    /// <summary>
    /// steal picks ForceLockLevel, which passes true to RCS.Lock, instead of LockLevel, which calls
    /// the one-argument overload.
    /// </summary>
    public static bool LockLevel(int level, bool steal, out string message) {
        return LaunchSvnClient(steal ? SVN_Command.ForceLockLevel : SVN_Command.LockLevel, level, out message, string.Empty, string.Empty);
    }

    public static bool AddLevel(int level, out string message) {
        return LaunchSvnClient(SVN_Command.AddLevel, level, out message, String.Empty, string.Empty);
    }

    public static bool DeleteLevel(int level, out string message) {
        return LaunchSvnClient(SVN_Command.DeleteLevel, level, out message, String.Empty, string.Empty);
    }

    /// <summary>
    /// Returns true; the locked paths arrive in message, one per line.
    /// </summary>
    public static bool GetLockedFiles(out string message) {
        return LaunchSvnClient(SVN_Command.GetLockedFiles, 0, out message, String.Empty, string.Empty);
    }

    public static bool UnlockLevel(int level,out string message) {
        return LaunchSvnClient(SVN_Command.UnlockLevel, level, out message, string.Empty, string.Empty);
    }

    public static bool RevertLevel(int level, out string message) {
        return LaunchSvnClient(SVN_Command.RevertLevel, level, out message, string.Empty, string.Empty);
    }

    /// <summary>
    /// from and to travel in the single arg string, joined by a space and split apart again in
    /// LaunchSvnClient: MoveFile("a.txt", "b.txt") sends "a.txt b.txt", giving args[0] = "a.txt"
    /// and args[1] = "b.txt". They get no working-copy prefix.
    /// </summary>
    public static bool MoveFile(string from, string to, out string message) {
        return LaunchSvnClient(SVN_Command.MoveFile, 0, out message, string.Empty, from + " " + to);
    }

    public static bool CommitRoad(int level, out string message, string comment) {
        return LaunchSvnClient(SVN_Command.CommitRoad, level, out message, comment, string.Empty);
    }

    public static bool AddRoad(int level, out string message) {
        return LaunchSvnClient(SVN_Command.AddRoad, level, out message, string.Empty, string.Empty);
    }

    public static bool DeleteRoad(int level, out string message) {
        return LaunchSvnClient(SVN_Command.DeleteRoad, level, out message, string.Empty, string.Empty);
    }

    
    /// <summary>
    /// message is an out parameter, so it is assigned first to cover every return path.
    /// </summary>
    private static bool LaunchSvnClient(SVN_Command command, int level, out string message, string comment, string arg) {
        message = string.Empty;
        switch (command) {
            case SVN_Command.Checkout:
                // Checks out the level and config repository into <current directory>/SVN, the
                // root of both the level and road paths below.
                return RCS.Checkout( LevelAndConfigs_repository, Environment.CurrentDirectory + "/SVN");

            case SVN_Command.Update:
                return RCS.Update(Environment.CurrentDirectory + "/SVN");

            case SVN_Command.CommitLevel:
                return RCS.Commit(Environment.CurrentDirectory + LevelsLocalSvnDirectory + level + ".txt", comment);
            case SVN_Command.LockLevel:
                return RCS.Lock(Environment.CurrentDirectory + LevelsLocalSvnDirectory + level + ".txt");
            case SVN_Command.RevertLevel:
                return RCS.Revert(Environment.CurrentDirectory + LevelsLocalSvnDirectory + level + ".txt");

            case SVN_Command.ForceLockLevel:
                return RCS.Lock(Environment.CurrentDirectory + LevelsLocalSvnDirectory + level + ".txt", true);
            case SVN_Command.UnlockLevel:
                return RCS.Unlock(Environment.CurrentDirectory + LevelsLocalSvnDirectory + level + ".txt");

            case SVN_Command.AddLevel:
                return RCS.Add(Environment.CurrentDirectory + LevelsLocalSvnDirectory + level + ".txt");
            case SVN_Command.DeleteLevel:
                return RCS.Delete(Environment.CurrentDirectory + LevelsLocalSvnDirectory + level + ".txt");

            case SVN_Command.GetLockedFiles:
                // The list from RCS is joined with newlines into message, and this branch returns
                // true whatever the list holds.
                message = string.Join("\n", RCS.GetLockedFiles( LevelAndConfigs_repository + "/Levels").ToArray());
                return true;

            case SVN_Command.MoveFile:
                string[] args = arg.Split(' ');
                return RCS.Move(args[0], args[1]);

            case SVN_Command.CommitRoad:
                // Road masks reuse the level number but are .png files under SVN/RoadMasks.
                return RCS.Commit(Environment.CurrentDirectory + RoadsLocalSvnDirectory + level + ".png", comment);
            case SVN_Command.AddRoad:
                return RCS.Add(Environment.CurrentDirectory + RoadsLocalSvnDirectory + level + ".png");
            case SVN_Command.DeleteRoad:
                return RCS.Delete(Environment.CurrentDirectory + RoadsLocalSvnDirectory + level + ".png");
        }
        // Reached only for a command without a case; every current SVN_Command value has one.
        return false;
    }
}
