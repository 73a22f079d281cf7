using System;

/// <summary>
/// A reminder for the device: when it fires, how often it repeats, and what it says.
/// </summary>
public class Notification
{
    public int id;
    public string tag;
    public DateTime timeToFire;
    public long millisToRepeat;
    public string status;
    public string title;
    public string content;
    public bool vibrate;
    public string sound;

    public Notification(int id, string tag, DateTime timeToFire, long millisToRepeat, string status, string title, string content, bool vibrate, string sound)
    {
        this.id = id;
        this.tag = tag;
        this.timeToFire = timeToFire;
        this.millisToRepeat = millisToRepeat;
        this.status = status;
        this.title = title;
        this.content = content;
        this.vibrate = vibrate;
        this.sound = sound;
    }
}
