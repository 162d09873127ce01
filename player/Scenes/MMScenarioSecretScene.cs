// Scene set-up for `MMScenarioSecret` (DLC, loads before the character scene): a chaos emerald that glows when held, a helicopter that smokes when touched and a talking trigger.
using UnityEngine;

namespace PlayerHost
{
	static class MMScenarioSecretScene
	{
		public static void Build()
		{
			Make.Go("CharacterSceneLoader").AddComponent<MovieMakerCharacterSceneLoader>();
			MovieMakerSet.Stage("Rooftop");
			MovieMakerSet.EndTrigger(new Vector3(0f, 1f, 6f));

			var emerald = MovieMakerSet.Prop("ChaosEmerald", new Vector3(1.5f, 1f, -1f), 0.4f);
			emerald.AddComponent<AudioSource>().clip = Make.Clip("emerald_hum");
			var glow = emerald.AddComponent<ChaosEmerald>();
			glow.holdLoop = emerald.GetComponent<AudioSource>();
			glow.pointLight = Make.Add<Light>("EmeraldLight", emerald.transform);
			glow.maxLightRange = 6f;
			glow.maxIntensity = 2f;

			var heli = Make.Add<Helicopter>("Helicopter");
			heli.transform.position = new Vector3(-4f, 1.5f, 2f);
			var rotorWash = heli.gameObject.AddComponent<BoxCollider>();
			rotorWash.size = new Vector3(3f, 3f, 3f);
			rotorWash.isTrigger = true;
			heli.crashSound = Make.Audio("CrashSound", heli.transform, "heli_crash", true);
			heli.smokeParticles = Make.Add<ParticleSystem>("Smoke", heli.transform);

			var canvas = Make.Add<Canvas>("DialogueCanvas").transform;
			// The panel closes itself at the start and opens when a trigger talks.
			var dialogue = Make.Add<MMSecretDialogue>("DialoguePanel", canvas);
			dialogue.panel = dialogue.gameObject;
			dialogue.show = false;
			dialogue.nametag = Make.Text("NameTag", dialogue.panel.transform);
			dialogue.textBox = Make.Text("DialogueText", dialogue.panel.transform);
			dialogue.sound = Make.Audio("DialogueSound", canvas, "dialogue_blip");

			var talk = MovieMakerSet.Collider("DialogueTrigger", null, new Vector3(0f, 1f, 2f), 2f, "Player");
			talk.GetComponent<BoxCollider>().isTrigger = true;
			talk.AllowTriggers = true;
			var line = talk.gameObject.AddComponent<MMSecretDialogueTrigger>();
			line.name = "Pilot";
			line.dialogueText = "You found the roof! Mind the rotor.";
			talk.TriggerEvent.AddListener(line.OnTrigger);
		}
	}
}
