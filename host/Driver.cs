// Plays the scene as a player would: steps frames, taps buttons, drags the pointer, prints what is on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Telretor;
using Telretor.Application.Entities;
using Controller = Telretor.Application.Controller;
using Object = UnityEngine.Object;
using Button = Telretor.Entities.Button;

/// <summary>
/// Every input advances the engine by fixed 1/60 s frames, so a run depends only on its commands,
/// not on wall-clock time.
/// </summary>
public class Driver
{
    public readonly Controller controller;

    public Driver(Controller controller)
    {
        this.controller = controller;
    }

    // Builds the scene and runs it through its start (loading the song, bringing up the menu).
    public static Driver Start(string data, bool offline = false, string server = null)
    {
        var driver = new Driver(Scene.Build(data, offline, server));
        // Three seconds is 180 frames, which gives the start-up steps time to run before the first
        // command.
        driver.Wait(3);
        return driver;
    }

    public void Frame() => Engine.Frame(1f / 60f);

    public void Wait(double seconds)
    {
        // Seconds are rounded to a whole number of frames: 0.5 gives 30 frames and 0.01 gives 1.
        // Zero or negative values step no frames.
        for (int i = (int)System.Math.Round(seconds * 60); i > 0; i--) Frame();
    }

    // Names from the root joined by '/'; a name that several siblings share gets its rank among them, as name[1].
    public static string PathOf(Transform t)
    {
        if (t.parent == null) return t.name;
        // Example: two siblings named "icon" become ".../icon[0]" and ".../icon[1]". The rank is
        // an index among same-named siblings only, and a unique name gets no suffix.
        var same = t.parent.Cast<Transform>().Where(s => s.name == t.name).ToList();
        return PathOf(t.parent) + "/" + t.name + (same.Count > 1 ? "[" + same.IndexOf(t) + "]" : "");
    }

    // Active and not scaled away.
    static IEnumerable<T> Active<T>() where T : Component =>
        Object.FindObjectsOfType<T>().Where(c => c && c.gameObject.activeInHierarchy && c.transform.lossyScale.x != 0 && c.transform.lossyScale.y != 0);

    /// <summary>
    /// Sorting by path keeps the listing in Show and the fallback match in Find in a stable order.
    /// </summary>
    public IEnumerable<Button> Buttons() => Active<Button>().Where(b => b.IsInteractable()).OrderBy(b => PathOf(b.transform));

    public Button Find(string path)
    {
        var buttons = Buttons().ToList();
        // An exact full path wins first. Otherwise any path ending in "/" plus the argument
        // matches, so "close" finds ".../buttons/close". When several match, the first in path
        // order is used.
        return buttons.FirstOrDefault(b => PathOf(b.transform) == path) ?? buttons.FirstOrDefault(b => PathOf(b.transform).EndsWith("/" + path));
    }

    public bool Tap(string path)
    {
        var button = Find(path);
        if (button == null) return false;
        // Down, a frame, then up and click, then another frame, so the game sees a press and a
        // release. When no button is found, it returns false without stepping a frame.
        var e = new PointerEventData(null);
        button.OnPointerDown(e);
        Frame();
        button.OnPointerUp(e);
        button.OnPointerClick(e);
        Frame();
        return true;
    }

    void Pointer(double x)
    {
        // x is a fraction of the screen width: 0.5 on the 1080-pixel screen is 540. y stays at the
        // vertical middle.
        Input.mousePosition = new Vector3((float)(x * Screen.width), Screen.height / 2f, 0);
    }

    public void Hold(double x)
    {
        Pointer(x);
        // Hold presses button 0, Move only repositions the pointer, and Release lifts it. Each
        // steps one frame so the game reads the new input.
        Input.SetMouseButton(0, true);
        Frame();
    }

    public void Move(double x)
    {
        Pointer(x);
        Frame();
    }

    public void Release()
    {
        Input.SetMouseButton(0, false);
        Frame();
    }

    // The nodes of a struct of parts (screens, popups) that are up.
    static IEnumerable<string> Up(object holder, string prefix)
    {
        // Only fields declared on the holder's own type are read. A Node is listed when it exists,
        // is created and is active. A non-primitive struct is searched with a "field." prefix,
        // giving names such as "currency.promotion".
        foreach (var f in holder.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            var v = f.GetValue(holder);
            if (v is Node n) { if (n && n.states.create && n.gameObject.activeInHierarchy) yield return prefix + f.Name; }
            else if (v != null && f.FieldType.IsValueType && !f.FieldType.IsPrimitive)
                foreach (var s in Up(v, prefix + f.Name + ".")) yield return s;
        }
    }

    /// <summary>
    /// Two decimals in invariant culture, so 3 prints as "3.00" on any machine.
    /// </summary>
    static string F(double v) => v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

    public string Show()
    {
        var c = controller;
        var o = new StringBuilder();
        o.AppendLine($"state: {c.state} (from {c.p}){(c.IsPause() ? " paused" : "")}");
        o.AppendLine("screens: " + string.Join(" ", Up(c.screens, "")));
        o.AppendLine("popups: " + string.Join(" ", Up(c.popups, "")));
        o.AppendLine("notifications: " + string.Join(" ", Up(c.controllers.notifications, "")));
        var v = c.counter.values;
        // The level is shown counting from 1 (v.level + 1).
        o.AppendLine($"level: {v.level + 1}  progress: {v.levelProgress.progress}/{v.levelProgress.max}  score: {v.score.current}  best: {v.score.best}  currency: {v.currency}");
        var songs = c.controllers.songs;
        // The song lines are left out while songs.leves is empty, since GetCurrentLevel has
        // nothing to return then.
        if (songs.leves.Count > 0)
        {
            var song = songs.GetCurrentLevel();
            var audio = songs.audioSource;
            o.AppendLine($"song: {song.title} (bpm {song.bpm})  {(audio.isPlaying ? "playing" : "stopped")} at {F(audio.time)} s");
            var sounds = Object.FindObjectsOfType<AudioSource>().Where(s => s != audio && s.isPlaying).Select(s => s.name);
            o.AppendLine("sounds playing: " + string.Join(" ", sounds));
        }
        var ball = c.character.transform.position;
        o.AppendLine($"ball: x {F(ball.x)}  y {F(ball.y)}  z {F(ball.z)}");
        var plates = c.elements.plate.GetElements().OfType<Plate>()
            .Where(p => p && p.states.create && p.transform.position.z > ball.z - 2).OrderBy(p => p.transform.position.z).Take(8).ToList();
        if (plates.Count > 0) o.AppendLine($"plates ahead (a drag across the whole screen moves the ball {F(c.control.GetSpace())} sideways):");
        foreach (var p in plates)
        {
            var pp = p.platePosition;
            var things = string.Join(" ", p.GetComponentsInChildren<Element>().Where(e => e != p && e.states.create)
                .Select(e => (e.tag != "Untagged" ? e.tag : e.GetType().Name) + " x " + F(e.transform.position.x)));
            o.AppendLine($"  #{p.index}  x {F(p.transform.position.x)}  z {F(p.transform.position.z)}  {pp.plateType} {pp.actionType} {things}".TrimEnd());
        }
        o.AppendLine("texts:");
        // Collects three kinds of text component, drops empty ones and sorts them by path.
        // Newlines are flattened so each text fits on one line.
        var texts = Active<TMP_Text>().Select(t => (t.transform, t.text))
            .Concat(Active<UnityEngine.UI.Text>().Select(t => (t.transform, t.text)))
            .Concat(Active<TextMesh>().Select(t => (t.transform, t.text)));
        foreach (var (t, text) in texts.Where(t => !string.IsNullOrEmpty(t.text)).OrderBy(t => PathOf(t.transform)))
            o.AppendLine($"  {PathOf(t)}: {text.Replace("\n", " ")}");
        o.AppendLine("buttons:");
        foreach (var b in Buttons())
        {
            var item = (b as Telretor.Application.Misc.DisplayStoreElement)?.item;
            // A public "state" field, if the button type has one, is read by reflection and shown
            // beside the path.
            var state = b.GetType().GetField("state")?.GetValue(b);
            o.AppendLine("  " + PathOf(b.transform) + (state == null ? "" : "  (" + state + ")")
                + (item == null ? "" : $"  ({item.type} {item.index} \"{item.name}\" {item.state} {item.category} price {item.price} videos {item.video})"));
        }
        return o.ToString();
    }
}
