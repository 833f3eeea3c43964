// Stand-in for the Android toast plug-in: the toast is printed.
using UnityEngine;

public static class ToastMessage
{
    public static void showToastOnUiThread(string message) => Debug.Log("Toast: " + message);
}
