/*
 * Runs source-control operations by starting a separate command-line tool process for each call
 * and reading its standard output. The first output line is parsed as an integer status, and the
 * rest is the answer, which is logged unless the status is -1. Most methods pass a verb and paths
 * to ExecuteSvnCommand and report success when the status is zero or more. CurrentRevision returns
 * the status itself, and GetLockedFiles returns the answer split into lines. Static helpers check
 * the tool out and copy it into a build folder.
 */
using UnityEngine;
using System.IO;
using System;
using System.Diagnostics;

using Debug = UnityEngine.Debug;
using System.Collections.Generic;

public class SubversionWin : RCS_Impl {

    /// <summary>
    /// These paths are fixed once, at type initialization, from the current directory at that
    /// moment.
    /// </summary>
    public static readonly string SVN_TEMP_dir = Environment.CurrentDirectory + "/SVN_tmp/";
    private static readonly string SVN_TOOL_DIR = Directory.GetCurrentDirectory() + "/SVNCommandLine/";
    private static readonly string SVN_TOOL = SVN_TOOL_DIR +"SVNCommandLine.exe";
    private const string CommandLineSvn_repository = "https://203.0.113.10/svn/SqueletteRising/trunk/Tools/SVNCommandLine/SVNCommandLine/bin/Release";
    private const string SVN_EXEC_NAME = "SVNCommandLine.exe";
    private const string SVN_DLL_NAME = "SharpSvn.dll";

    public bool Checkout(string url, string path) {
        return (ExecuteSvnCommand(new string[] { "checkout", url, path }, false) >= 0);
    }

    public bool Update(string path) {
        return (ExecuteSvnCommand(new string[] { "update", path }, false) >= 0);
    }

    /// <summary>
    /// With an empty comment, no comment argument is sent; otherwise the comment is sent whole, as
    /// one argument.
    /// </summary>
    public bool Commit(string path, string comment) {
        List<string> args = new List<string> { "commit", path };
        if (comment.Length > 0) {
            args.Add(comment);
        }
        return (ExecuteSvnCommand(args.ToArray(), false) >= 0);
    }

    public bool Lock(string path, bool steal) {
        List<string> args = new List<string> { "lock", path };
        if (steal) {
            // steal is sent as a literal extra argument after the path.
            args.Add("steal");
        }
        return (ExecuteSvnCommand(args.ToArray(), false) >= 0);
    }

    public bool Unlock(string path) {
        return (ExecuteSvnCommand(new string[] { "unlock", path }, false) >= 0);
    }

    public bool Add(string path) {
        return (ExecuteSvnCommand(new string[] { "add", path }, false) >= 0);
    }

    public bool Delete(string path) {
        return (ExecuteSvnCommand(new string[] { "delete", path }, false) >= 0);
    }

    public bool Move(string source, string destination) {
        return (ExecuteSvnCommand(new string[] { "move", source, destination }, false) >= 0);
    }
    public bool Revert(string path) {
        return (ExecuteSvnCommand(new string[] { "revert", path }, false) >= 0);
    }

    public List<string> GetLockedFiles(string url) {
        using Process myProc = new Process();
        myProc.StartInfo.ArgumentList.Add("GetLockedFiles");
        myProc.StartInfo.ArgumentList.Add(url);
        myProc.StartInfo.FileName = SVN_TOOL;
        myProc.StartInfo.UseShellExecute = false;
        myProc.StartInfo.RedirectStandardOutput = true;
        myProc.StartInfo.CreateNoWindow = true;
        myProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        myProc.Start();
        // A missing or non-numeric first line makes Int32.Parse throw.
        int status = Int32.Parse(myProc.StandardOutput.ReadLine());
        string answer = myProc.StandardOutput.ReadToEnd();
        // All output is read before WaitForExit; waiting first could block while the tool fills
        // the redirected output pipe.
        myProc.WaitForExit();

        if (status != -1) {
            Debug.Log(answer);
        }
        // Splits on '\n' only: output ending in a newline yields a trailing empty entry, and empty
        // output yields one empty string. This method runs SVN_TOOL directly, without
        // ExecuteSvnCommand's fallback.
        return new List<string>(answer.Split('\n'));
    }

    public int CurrentRevision(string path) {
        // Returns the tool's status number unchanged, not a success flag.
        return ExecuteSvnCommand(new string[] { "currentrevision", path }, false);
    }

    public static bool UpdateTool() {
        // Checks the tool out into SVN_TOOL_DIR, the path ExecuteSvnCommand tries first.
        return RCS.Checkout(CommandLineSvn_repository, SVN_TOOL_DIR);
    }

    public static void CopySvnTool(string buildDir) {
        // buildDir is appended straight to the current directory, so it needs a leading slash:
        // "/Build" gives <current directory>/Build/SVNCommandLine.
        string destinationDir = Environment.CurrentDirectory + buildDir + "/SVNCommandLine";
        if (!Directory.Exists(destinationDir)) {
            Directory.CreateDirectory(destinationDir);
        }
        // Overwrites existing copies; both the executable and its DLL must exist in SVN_TOOL_DIR,
        // or File.Copy throws.
        File.Copy(SVN_TOOL_DIR+SVN_EXEC_NAME, destinationDir + "/SVNCommandLine.exe", true);
        File.Copy(SVN_TOOL_DIR + SVN_DLL_NAME, destinationDir + "/SharpSvn.dll", true);
    }

    private static int ExecuteSvnCommand(string[] args, bool autoUpdate) {

        string answer = String.Empty;

        string cmdToUse = SVN_TOOL;
        // When SVN_TOOL is missing, or autoUpdate is true, the copy in SVN_TEMP_dir runs instead;
        // every caller here passes false.
        if (!File.Exists(cmdToUse) || autoUpdate) {
            cmdToUse = SVN_TEMP_dir + SVN_EXEC_NAME;
        }

        using Process myProc = new Process();
        foreach (string part in args) {
            // ArgumentList passes each element as one argument, so a commit comment containing
            // spaces needs no quoting.
            myProc.StartInfo.ArgumentList.Add(part);
        }
        myProc.StartInfo.FileName = cmdToUse;
        myProc.StartInfo.UseShellExecute = false;
        myProc.StartInfo.RedirectStandardOutput = true;
        myProc.StartInfo.CreateNoWindow = true;
        myProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        myProc.Start();
        int status = Int32.Parse(myProc.StandardOutput.ReadLine());
        answer = myProc.StandardOutput.ReadToEnd();
        myProc.WaitForExit();

        // Only status -1 skips the log; every other value, including other negatives, logs the
        // answer.
        if (status != -1) {
            Debug.Log(answer);
        }
        return status;
    }
}
