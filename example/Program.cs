// The start, second half: the host's frame loop. Reads typed commands from standard input, one a line
// (KEY[+KEY...] [FRAMES] with KeyCode names, or wait FRAMES), plays that many frames of 0.02 s holding
// those keys and one more with them let go, so that each line is a press of its own, then prints what
// changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Prisma;
using Prisma.Main;

// Makes the :0.00 formats print a decimal point whatever the machine's locale, so the printed
// positions read the same everywhere.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var scene = new Scene();
// Holds the last text printed for each state key. The pad starts as "pad closed" so a closed pad
// is not announced after the first line, while every other key prints once.
var shown = new Dictionary<string, string> { ["pad"] = "pad closed" };
// Maps each record list, by reference, to how many of its entries were already printed.
var seen = new Dictionary<object, int>();
string line;
while((line = Console.ReadLine()) != null){
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	int frames = 1;
	var keys = words.Length > 0 ? words[0].Split('+') : new string[0];
	bool wait = words.Length == 2 && words[0] == "wait";
	// frames stays 1 when there is no second word, because TryParse is never reached; "wait 0",
	// "wait" alone and "D x" are all refused.
	if(words.Length == 0 || words.Length > 2 || words.Length == 2 && (!int.TryParse(words[1], out frames) || frames < 1)
		|| !wait && !keys.All(Enum.GetNames<KeyCode>().Contains)){
		Console.WriteLine($"? cannot read \"{line}\": type KEY[+KEY...] [FRAMES] with KeyCode names, or wait FRAMES");
		continue;
	}
	var held = wait ? new KeyCode[0] : keys.Select(Enum.Parse<KeyCode>).ToArray();
	for(int i = 0; i < frames; i++){
		Engine.Step(Scene.Frame, held);
	}
	// The extra keyless frame lets the keys go, so the next line's keys count as fresh presses; a
	// wait holds nothing and needs no such frame.
	if(held.Length > 0){
		Engine.Step(Scene.Frame);
	}
	foreach(var (key, text) in State()){
		if(shown.GetValueOrDefault(key) != text){
			shown[key] = text;
			Console.WriteLine(text);
		}
	}
	// The ?. gives null for objects that lack the component, and Report skips those.
	Report("sounds", o => o.GetComponent<AudioSource>()?.played);
	Report("triggers", o => o.GetComponent<Animator>()?.fired);
}

IEnumerable<(string, string)> State(){
	var player = scene.thief.GetComponent<Player>();
	yield return ("level", $"level {scene.Mngr.RLevel()}");
	// Hidden means the thief's collider is off while the thief is alive, so a dead thief is never
	// shown as hidden.
	var hidden = !scene.thief.GetComponent<BoxCollider2D>().enabled && !player.RDead();
	yield return ("thief", $"thief {At(scene.thief)}{(hidden ? " hidden" : "")}{(player.RDead() ? " dead" : "")}");
	foreach(var guard in scene.guards){
		var g = guard.GetComponent<GuardiaSc>();
		yield return (guard.name, $"{guard.name} {At(guard)}{(g.warn ? " warned" : "")}{(g.endwarn ? " chasing" : "")}{(g.checking ? " checking" : "")}{(g.attack ? " attacking" : "")}");
	}
	var c = scene.mainCamera.transform.position;
	yield return ("camera", $"camera ({c.x:0.00}, {c.y:0.00}, {c.z:0.00})");
	yield return ("pad", Pad.padact ? $"pad {Wave(scene.hwave)}, target {Wave(scene.wave)}" : "pad closed");
}

string Wave(GameObject o){
	var wave = o.GetComponent<Renderer>().material;
	return $"scale {wave.GetTextureScale("_MainTex").x},{wave.GetTextureScale("_MainTex").y} speed {wave.GetInt("_ScrollXSpeed")}";
}

string At(GameObject o){
	return $"({o.transform.position.x:0.00}, {o.transform.position.y:0.00})";
}

void Report(string title, Func<GameObject, List<string>> record){
	var names = new List<string>();
	foreach(var o in scene.all){
		var list = record(o);
		if(list != null){
			// Only entries added since the last report are printed: a list of 3 played clips with
			// 1 already seen prints the last 2.
			names.AddRange(list.Skip(seen.GetValueOrDefault(list)).Select(n => $"{o.name} {n}"));
			seen[list] = list.Count;
		}
	}
	if(names.Count > 0){
		Console.WriteLine($"{title}: {string.Join(", ", names.Distinct())}");
	}
}
