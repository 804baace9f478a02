/*
 * Runs the level editor's Subversion helpers against a local repository that svnadmin makes for
 * each test, using the command-line tool copied into a shared project folder. The class fixture
 * prepares that folder once and triggers SubversionWin's type initialisation with that folder
 * current. Each test imports a Levels folder holding 1.txt and an empty RoadMasks folder. It maps
 * the helpers' repository URL to the local one through an environment variable and works from the
 * project folder. The svn client checks results from outside, and a second working copy stands in
 * for another user.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class SvnToolTests : IDisposable, IClassFixture<SvnToolTests.ProjectFolder>
{
    /// The level editor's folder: the tool sits in SVNCommandLine/ under it. SubversionWin reads the
    /// current directory once, at type init, so that is run here with this folder current.
    public class ProjectFolder : IDisposable
    {
        /// <summary>
        /// The folder is created once for the whole class, and each test deletes only the folders
        /// it adds.
        /// </summary>
        public readonly string Dir = Directory.CreateTempSubdirectory("svnproject").FullName;

        public ProjectFolder()
        {
            string stub = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(stub, "stubs/SVNCommandLine"))) stub = Path.GetDirectoryName(stub);
            Directory.CreateDirectory(Dir + "/SVNCommandLine");
            foreach (string file in Directory.GetFiles(Path.Combine(stub, "stubs/SVNCommandLine")))
                File.Copy(file, Dir + "/SVNCommandLine/" + Path.GetFileName(file));
            string old = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Dir;
            // The current directory is restored even if the type initialiser throws.
            try { RuntimeHelpers.RunClassConstructor(typeof(SubversionWin).TypeHandle); }
            finally { Environment.CurrentDirectory = old; }
        }

        public void Dispose() { Directory.Delete(Dir, true); }
    }

    readonly string oldDir = Environment.CurrentDirectory;
    readonly string project, temp, repo, levels;
    string message;

    public SvnToolTests(ProjectFolder folder)
    {
        UnityHost.Reset();
        project = folder.Dir;
        levels = project + "/SVN/Levels/";
        temp = Directory.CreateTempSubdirectory("svnrepo").FullName;
        repo = "file://" + temp + "/repo";
        Run("svnadmin", "create", temp + "/repo");
        Directory.CreateDirectory(temp + "/import/Levels");
        Directory.CreateDirectory(temp + "/import/RoadMasks");
        File.WriteAllText(temp + "/import/Levels/1.txt", "level one");
        Svn("import", "-m", "levels", temp + "/import", repo);
        // Maps the repository URL that SVNUtils names to this test's repository, through an
        // environment variable.
        Environment.SetEnvironmentVariable("SVNCOMMANDLINE_URLMAP", SVNUtils.LevelAndConfigs_repository + "=" + repo);
        // SVNUtils works relative to the current directory, so each test runs from the project
        // folder.
        Environment.CurrentDirectory = project;
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = oldDir;
        Environment.SetEnvironmentVariable("SVNCOMMANDLINE_URLMAP", null);
        // Keeps the copied tool, which the fixture owns, and removes the working copies and build
        // output a test created.
        foreach (string dir in Directory.GetDirectories(project))
            if (Path.GetFileName(dir) != "SVNCommandLine") Directory.Delete(dir, true);
        Directory.Delete(temp, true);
    }

    static string Run(string tool, params string[] args)
    {
        // Arguments go through ArgumentList, so each one reaches the tool as it is, spaces
        // included. A non-zero exit fails the test with the command as the message.
        var start = new ProcessStartInfo(tool) { RedirectStandardOutput = true };
        foreach (string arg in args) start.ArgumentList.Add(arg);
        using (Process p = Process.Start(start))
        {
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.True(p.ExitCode == 0, tool + " " + string.Join(" ", args));
            return output.Trim();
        }
    }

    static string Svn(params string[] args) { return Run("svn", args); }

    /// A second working copy: another user of the repository.
    string Other()
    {
        // Checks out into a second folder, which Dispose removes together with the temporary
        // directory.
        Svn("checkout", "-q", repo, temp + "/other");
        return temp + "/other/Levels/1.txt";
    }

    [Fact]
    public void CheckoutGivesTheLevelsAndUpdateBringsOthersChanges()
    {
        Assert.True(SVNUtils.CheckoutSvnDatas(out message));
        Assert.Equal("level one", File.ReadAllText(levels + "1.txt"));
        // The import made revision 1, and the commit from the other copy makes revision 2.
        Assert.Equal(1, new SubversionWin().CurrentRevision(project + "/SVN"));
        // A path with a space in it is one argument.
        Assert.True(new SubversionWin().Checkout(repo, temp + "/with space"));
        Assert.Equal("level one", File.ReadAllText(temp + "/with space/Levels/1.txt"));

        string other = Other();
        File.WriteAllText(other, "changed");
        Svn("commit", "-m", "elsewhere", other);
        Assert.True(SVNUtils.UpdateSvnDatas(out message));
        Assert.Equal("changed", File.ReadAllText(levels + "1.txt"));
        Assert.Equal(2, new SubversionWin().CurrentRevision(project + "/SVN"));
    }

    [Fact]
    public void LevelsAreAddedCommittedRevertedAndDeleted()
    {
        SVNUtils.CheckoutSvnDatas(out message);
        File.WriteAllText(levels + "2.txt", "level two");
        Assert.True(SVNUtils.AddLevel(2, out message));
        // The quotes in the message must reach the revision log unchanged.
        Assert.True(SVNUtils.CommitLevel(2, out message, "new \"hard\" level"));
        Assert.Equal("level two", Svn("cat", repo + "/Levels/2.txt"));
        Assert.Equal("new \"hard\" level", Svn("propget", "--revprop", "-r", "HEAD", "svn:log", repo));

        File.WriteAllText(levels + "2.txt", "broken");
        Assert.True(SVNUtils.RevertLevel(2, out message));
        Assert.Equal("level two", File.ReadAllText(levels + "2.txt"));

        Assert.True(SVNUtils.DeleteLevel(2, out message));
        // A delete stays in the working copy until it is committed. Afterwards the repository
        // lists only 1.txt.
        Assert.True(SVNUtils.CommitLevel(2, out message, ""));
        Assert.Equal("1.txt", Svn("list", repo + "/Levels"));
    }

    [Fact]
    public void RoadsAreAddedCommittedAndDeleted()
    {
        SVNUtils.CheckoutSvnDatas(out message);
        File.WriteAllText(project + "/SVN/RoadMasks/1.png", "mask");
        Assert.True(SVNUtils.AddRoad(1, out message));
        Assert.True(SVNUtils.CommitRoad(1, out message, "road"));
        Assert.Equal("1.png", Svn("list", repo + "/RoadMasks"));

        Assert.True(SVNUtils.DeleteRoad(1, out message));
        Assert.True(SVNUtils.CommitRoad(1, out message, "no road"));
        Assert.Equal("", Svn("list", repo + "/RoadMasks"));
    }

    [Fact]
    public void MoveFileMovesTheLevelInTheWorkingCopy()
    {
        SVNUtils.CheckoutSvnDatas(out message);
        Assert.True(SVNUtils.MoveFile(levels + "1.txt", levels + "3.txt", out message));
        Assert.False(File.Exists(levels + "1.txt"));
        // "A  +" is the svn status for an addition with history, which a move leaves in the
        // working copy.
        Assert.StartsWith("A  +", Svn("status", levels + "3.txt"));
    }

    [Fact]
    public void LockedLevelsAreListedStolenAndFreed()
    {
        SVNUtils.CheckoutSvnDatas(out message);
        Assert.True(SVNUtils.LockLevel(1, false, out message));
        Assert.True(SVNUtils.GetLockedFiles(out message));
        Assert.Contains("1.txt", message.Split('\n'));
        Assert.True(SVNUtils.UnlockLevel(1, out message));
        SVNUtils.GetLockedFiles(out message);
        Assert.DoesNotContain("1.txt", message.Split('\n'));

        // Another working copy locks 1.txt, so a plain lock fails and a lock with the steal flag
        // set succeeds.
        Svn("lock", Other());
        Assert.False(SVNUtils.LockLevel(1, false, out message));
        Assert.True(SVNUtils.LockLevel(1, true, out message));
        Assert.True(SVNUtils.UnlockLevel(1, out message));
    }

    [Fact]
    public void CommandsOutsideAWorkingCopyFail()
    {
        // Nothing is checked out here, so the commands fail and the revision is -1.
        Assert.False(SVNUtils.UpdateSvnDatas(out message));
        Assert.False(SVNUtils.LockLevel(1, false, out message));
        Assert.Equal(-1, new SubversionWin().CurrentRevision(project + "/SVN"));
    }

    [Fact]
    public void CopySvnToolCopiesTheToolAndItsLibrary()
    {
        // The tool and its library are expected to land byte for byte in Build/SVNCommandLine
        // under the project folder.
        SubversionWin.CopySvnTool("/Build");
        foreach (string name in new[] { "SVNCommandLine.exe", "SharpSvn.dll" })
            Assert.Equal(File.ReadAllBytes(project + "/SVNCommandLine/" + name), File.ReadAllBytes(project + "/Build/SVNCommandLine/" + name));
    }
}
