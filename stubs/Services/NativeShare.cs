// Stand-in for the native share plugin: logs what would go to the share sheet.
using UnityEngine;

public class NativeShare
{
    private string _subject;
    private string _title;
    private string _text;

    public void SetSubject(string subject) => _subject = subject;

    public void SetTitle(string title) => _title = title;

    public void SetText(string text) => _text = text;

    public void Share() => Debug.Log($"Share: subject \"{_subject}\", title \"{_title}\", text \"{_text}\"");
}
