// Stand-in for the app-store plug-in: Rate's call opens the app's store page through
// Application.OpenURL.
using UnityEngine;

public class Singleton<T> where T : new()
{
    static T instance;

    public static T Instance => instance ??= new T();
}

public class AppstoreHandler
{
    public void openAppInStore(string appId) => Application.OpenURL("market://details?id=" + appId);
}
