using System;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds what the scene holds, runs Start as the engine does, turns each
/// typed line into the user's action and prints what the canvas shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        PointsManager manager = BuildScene();
        Console.WriteLine(Show(manager));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Handle(manager, line);
            Console.WriteLine(Show(manager));
        }
    }

    /// <summary>
    /// Builds the scene's objects with the Inspector values, then runs Start, which the engine
    /// finds by name.
    /// </summary>
    public static PointsManager BuildScene()
    {
        PointsManager manager = new GameObject().AddComponent<PointsManager>();
        manager.canvas = new GameObject().AddComponent<Canvas>();
        manager.information = new GameObject();
        manager.information.AddComponent<TextMeshProUGUI>();
        manager.inputfield = new GameObject();
        manager.inputfield.AddComponent<TMP_InputField>();
        manager.click = new Button.ButtonClickedEvent();
        manager.click.AddListener(manager.onClick);
        manager.Sprite = new Sprite();
        manager.robotSprite = new Sprite();
        manager.pathSprite = new Sprite();
        manager.size = 40;
        manager.rows = 9;
        manager.colums = 22;
        manager.startCords = new Vector2(-48, 50);
        typeof(PointsManager).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
        return manager;
    }

    /// <summary>
    /// Turns one typed line into the user's click, key, toggle or button. An exception is printed
    /// on one line, as the engine's log would show it.
    /// </summary>
    public static void Handle(PointsManager manager, string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click":
                    GameObject cell = manager.canvas.transform.GetChild(int.Parse(words[1])).gameObject;
                    Input.held.Clear();
                    if (words.Contains("shift"))
                        Input.held.Add(KeyCode.LeftShift);
                    if (words.Contains("ctrl"))
                        Input.held.Add(KeyCode.LeftControl);
                    EventSystem.current.SetSelectedGameObject(cell);
                    cell.GetComponent<Button>().onClick.Invoke();
                    Input.held.Clear();
                    break;
                case "mode":
                    manager.onChange();
                    break;
                case "grid":
                    manager.setGrid(words[1] == "on");
                    break;
                case "size":
                    manager.inputfield.GetComponent<TMP_InputField>().text = string.Join(" ", words.Skip(1));
                    manager.setSize();
                    break;
                case "find":
                    manager.FindPath();
                    break;
                default:
                    Console.WriteLine("Unknown action: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>
    /// What cell id shows: # for a black cell, R for the robot sprite, * for the path sprite, then
    /// its text; . for none of these.
    /// </summary>
    public static string Token(PointsManager manager, int id)
    {
        GameObject cell = manager.canvas.transform.GetChild(id).gameObject;
        Image image = cell.GetComponent<Image>();
        string token = (image.color == Color.black ? "#" : "")
            + (image.sprite == manager.robotSprite ? "R" : image.sprite == manager.pathSprite ? "*" : "")
            + cell.GetComponentInChildren<TextMeshProUGUI>().text;
        return token == "" ? "." : token;
    }

    /// <summary>
    /// The grid in id order, one row a line, then the information text.
    /// </summary>
    public static string Show(PointsManager manager)
    {
        StringBuilder text = new StringBuilder();
        for (int id = 0; id < manager.canvas.transform.childCount; id++)
        {
            text.Append(Token(manager, id).PadLeft(4));
            if ((id + 1) % manager.colums == 0)
                text.AppendLine();
        }
        return text + "info: " + manager.information.GetComponent<TextMeshProUGUI>().text;
    }
}
