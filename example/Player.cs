/*
 * Drives the game from text commands without a screen. Start resets the engine and every public
 * static GlobalValue field, registers the scenes and loads Start. Do then runs one command line
 * and, for click, tap, type and key, advances one frame. Show prints the active object tree and
 * the board grid that tap addresses, and Done turns true after a quit command or Application.Quit.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
	static bool quit;
	public static bool Done => quit || Engine.QuitRequested;

	public static void Start(string prefsFile, int width, int height, bool taptap)
	{
		Engine.Reset();
		Engine.PrefsFile = prefsFile;
		foreach (var f in typeof(GlobalValue).GetFields(BindingFlags.Public | BindingFlags.Static))
			f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		GlobalValue.i_start = true;
		GlobalValue.i_power_CD = GlobalValue.i_Gift_CD = 600;
		GlobalValue.i_Watch_CD = 86400;
		quit = false;
		Screen.SetResolution(width, height, false);
		Scenes.TapTap = taptap;
		Scenes.Register();
		SceneManager.LoadScene("Start");
		// LoadScene only queues the load, which runs at the end of the first Step. The later steps
		// let the newly built objects start and update.
		for (int i = 0; i < 4; i++) Engine.Step();
	}

	static void Say(string s) => Console.WriteLine(s);
	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static void Do(string line)
	{
		// The first word is the command and the trimmed rest is its argument, so "tap 3 4" gives
		// the command tap with the argument "3 4".
		var a = line.Trim().Split(' ', 2);
		string arg = a.Length > 1 ? a[1].Trim() : "";
		try
		{
			switch (a[0])
			{
				case "": return;
				case "click": Click(arg); break;
				case "tap": Tap(arg); break;
				// drag, wait, show and quit return without the extra Step, because drag and wait
				// advance frames on their own.
				case "drag": Drag(Num(arg)); return;
				case "type":
					var p = arg.Split(' ', 2);
					var t = GameObject.Find(p[0])?.GetComponent<Text>();
					if (t) t.text = p.Length > 1 ? p[1] : "";
					else Say("no text " + p[0]);
					break;
				case "key":
					if (arg == "escape") Input.PressKey(KeyCode.Escape);
					else Say("unknown key " + arg);
					break;
				case "wait": Engine.Run(Num(arg)); return;
				case "show": Show(); return;
				case "quit": quit = true; return;
				default: Say("unknown command: " + line); return;
			}
		}
		catch (Exception e) { Console.Error.WriteLine(e); }
		Engine.Step();
	}

	static void Click(string name)
	{
		// Takes the first button with exactly this name. A button that is not interactable or not
		// enabled is found but not clicked.
		var b = Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == name);
		if (!b) Say("no button " + name);
		else if (b.interactable && b.enabled) b.onClick.Invoke();
	}

	static void Tap(string arg)
	{
		var p = arg.Split(' ');
		GameObject g = null;
		// Two integers pick a board cell by column and row, and anything else is treated as an
		// object name.
		if (p.Length == 2 && int.TryParse(p[0], out int c) && int.TryParse(p[1], out int r))
		{
			var cols = ColumnManager.instance ? ColumnManager.instance.gameColumns : null;
			var list = cols != null && c >= 0 && c < cols.Length ? cols[c].playingObjectsScriptList : null;
			if (list != null && r >= 0 && r < list.Count && list[r] is PlayingObject o && o) g = o.gameObject;
		}
		else g = GameObject.Find(arg);
		if (!g) { Say("nothing to tap at " + arg); return; }
		g.SendMessage("OnMouseDown");
		g.SendMessage("OnMouseUp");
	}

	static void Drag(float pixels)
	{
		var pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Touch(TouchPhase.Began, pos);
		// Makes ten equal moves from the screen centre. For example, drag 200 moves 20 pixels each
		// time and ends 200 to the right, taking twelve frames counting the begin and end touches.
		for (int i = 0; i < 10; i++)
		{
			pos.x += pixels / 10;
			Touch(TouchPhase.Moved, pos);
		}
		Touch(TouchPhase.Ended, pos);
	}

	static void Touch(TouchPhase phase, Vector2 pos)
	{
		Input.SetTouches(new Touch { phase = phase, position = pos });
		Engine.Step();
	}

	static void Show()
	{
		var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
		foreach (var t in Object.FindObjectsOfType<Transform>())
			if (!t.parent) List(t, sb);
		Board(sb);
		Console.Write(sb);
	}

	static string Look(Image i)
	{
		if (!i) return "";
		var s = i.sprite ? " <" + i.sprite.name + ">" : "";
		if (i.material != Graphic.defaultGraphicMaterial) s += " (" + i.material.name + ")";
		if (i.fillAmount < 1) s += " fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
		return s;
	}

	static void List(Transform t, StringBuilder sb)
	{
		var g = t.gameObject;
		// Skips inactive objects and objects with zero x-scale, together with their subtrees. The
		// column manager is skipped here and left to Board.
		if (!g.activeSelf || t.localScale.x == 0 || g.GetComponent<ColumnManager>()) return;
		var b = g.GetComponent<Button>();
		var x = g.GetComponent<Text>();
		var s = Look(g.GetComponent<Image>());
		if (b)
		{
			foreach (Transform c in t)
				if (c.gameObject.activeSelf && c.GetComponent<Text>() is Text ct && ct.text != "") s += " \"" + ct.text + "\"";
			sb.AppendLine("[" + g.name + "]" + (b.interactable ? "" : " (disabled)") + s);
		}
		else if (x) sb.AppendLine(g.name + ": " + x.text);
		else if (s != "") sb.AppendLine(g.name + s);
		foreach (Transform c in t)
			if (!b || !c.GetComponent<Text>()) List(c, sb);
	}

	static void Board(StringBuilder sb)
	{
		var cols = ColumnManager.instance && LevelStructure.instance ? ColumnManager.instance.gameColumns : null;
		if (cols == null) return;
		int rows = LevelStructure.instance.numberOfRows;
		sb.Append("board: tap COLUMN ROW; column 0 is the screen's right edge\n  ");
		for (int c = 0; c < cols.Length; c++) sb.Append(c.ToString().PadLeft(6));
		for (int r = 0; r < rows; r++)
		{
			sb.Append('\n').Append(r.ToString().PadLeft(2));
			for (int c = 0; c < cols.Length; c++)
				sb.Append(Cell(cols[c], r, c == 0 || c == cols.Length - 1 || r == 0 || r == rows - 1).PadLeft(6));
		}
		sb.AppendLine();
	}

	static string Cell(ColumnScript col, int r, bool edge)
	{
		var list = col.playingObjectsScriptList;
		if (list == null) return "?";
		if (edge)
		{
			foreach (PlayingObject b in col.boundaryObjects)
				if (b && b.indexInColumn == r) return b.objectType == ObjectType.Transmit ? "T" : "T2";
			return "#";
		}
		var p = list[r] as PlayingObject;
		if (!p) return ".";
		if (p.brust) return "*";
		// Letters follow ObjectType order, from L for Land to B for Bomb, and directions 1 to 4
		// give ^ < v >. For example, a left-facing monster with count 3 on a fish shows X<3f.
		var s = "LISMXCB"[(int)p.objectType] + (p.directionType is > 0 and < 5 ? " ^<v>"[p.directionType].ToString() : "");
		if (p.objectType == ObjectType.Monster) s += p.transform.Find("Text")?.GetComponent<Text>()?.text;
		if (col.fishAvailability?[r] == 1) s += "f";
		int j = col.specialAvailability?[r] ?? 0;
		return s + (j == 2 ? "J" : j == 1 ? "j" : "");
	}
}
