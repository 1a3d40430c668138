// Stand-in for the NativeShare plugin: prints the text and the file it would hand to the phone's share sheet.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public void Share(string text, string filePath, string url, string subject)
    {
        Engine.Print("[share] text: " + text.Replace("\n", " | "));
        Engine.Print("[share] file: " + filePath + (System.IO.File.Exists(filePath) ? ", " + new System.IO.FileInfo(filePath).Length + " bytes" : ", missing"));
    }
}
