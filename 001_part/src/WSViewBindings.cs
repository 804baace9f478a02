/*
 * ShowModalView does nothing; OpenBrowser passes the URL to Application.OpenURL.
 */
using UnityEngine;


public static class WSViewBindings {
    public static void ShowModalView(string controllerName) {
    }

    public static void OpenBrowser(string url) {
        Application.OpenURL(url);
    }
}
