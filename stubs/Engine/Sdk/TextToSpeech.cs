// Stand-in for the device text-to-speech plugin (TextToSpeech component): prints what it would say, with locale, speed and pitch.
using System;
using System.Globalization;
using UnityEngine;

public class TextToSpeech : MonoBehaviour
{
    public enum Locale { UK, US }

    Locale locale = Locale.US;
    float speed = 1f, pitch = 1f;

    public void SetLanguage(Locale language) => locale = language;

    public void SetSpeed(float value) => speed = value;

    public void SetPitch(float value) => pitch = value;

    public void Speak(string text)
    {
        var code = locale == Locale.UK ? "en-GB" : "en-US";
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[TTS {0} speed {1} pitch {2}] {3}", code, speed, pitch, text));
    }
}
