/*
 * Source-control operations: most return a success flag, GetLockedFiles lists locked paths under a
 * URL, and CurrentRevision returns a number.
 */
using System.Collections.Generic;

public interface RCS_Impl {

    bool Checkout(string url, string path);
    bool Update(string path);
    bool Commit(string path, string comment);
    bool Lock(string path, bool steal);
    bool Unlock(string path);
    bool Add(string path);
    bool Delete(string path);
    bool Move(string source, string destination);
    bool Revert(string path);
    List<string> GetLockedFiles(string url);
    int CurrentRevision(string path);

}
