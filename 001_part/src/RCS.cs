using System.Collections.Generic;

/// <summary>
/// Static front for revision control: every call goes to one RCS_Impl, a SubversionWin.
/// Lock without steal takes the lock only when nobody else holds it.
/// </summary>
public static class RCS {

    private static readonly RCS_Impl impl = new SubversionWin();

    public static bool Checkout(string url, string path) {
        return impl.Checkout(url, path);
    }

    public static bool Update(string path) {
        return impl.Update(path);
    }

    public static bool Commit(string path, string comment) {
        return impl.Commit(path, comment);
    }

    public static bool Lock(string path) {
        return impl.Lock(path, false);
    }

    public static bool Lock(string path, bool steal) {
        return impl.Lock(path, steal);
    }

    public static bool Unlock(string path) {
        return impl.Unlock(path);
    }

    public static bool Add(string path) {
        return impl.Add(path);
    }

    public static bool Delete(string path) {
        return impl.Delete(path);
    }

    public static bool Move(string source, string destination) {
        return impl.Move(source, destination);
    }

    public static bool Revert(string path) {
        return impl.Revert(path);
    }

    public static List<string> GetLockedFiles(string url) {
        return impl.GetLockedFiles(url);
    }

}
