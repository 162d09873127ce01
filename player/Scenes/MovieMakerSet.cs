// Set pieces the movie maker's scenario scenes share: the stage, the end trigger, draggable props and a character's stomach rig.
using UnityEngine;

namespace PlayerHost
{
	static class MovieMakerSet
	{
		public static void Stage(string name)
		{
			var ground = Make.Go(name);
			ground.transform.position = new Vector3(0f, -0.5f, 0f);
			ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
			Make.Add<Light>("SetLight").type = LightType.Directional;
		}

		// "Player" touching it ends the take.
		public static ScenarioEndTrigger EndTrigger(Vector3 position, Transform parent = null)
		{
			var end = Make.Add<ScenarioEndTrigger>("EndTrigger", parent);
			end.transform.position = position;
			var box = end.gameObject.AddComponent<BoxCollider>();
			box.size = new Vector3(2f, 2f, 2f);
			box.isTrigger = true;
			end.levelCompleteClip = Make.Clip("levelcomplete");
			return end;
		}

		// A draggable body; without collision response in the stand-in, props float unless given gravity.
		public static GameObject Prop(string name, Vector3 position, float size, float mass = 1f, bool gravity = false)
		{
			var go = Make.Go(name);
			go.transform.position = position;
			go.AddComponent<BoxCollider>().size = Vector3.one * size;
			var body = go.AddComponent<Rigidbody>();
			body.mass = mass;
			body.useGravity = gravity;
			body.drag = gravity ? 0f : 4f;
			return go;
		}

		public static FoodProp Food(string name, Vector3 position, float amount, bool gravity, bool reset)
		{
			var food = Prop(name, position, 0.3f, 1f, gravity).AddComponent<FoodProp>();
			food.Amount = amount;
			food.AllowReset = reset;
			return food;
		}

		public static TagCollider Collider(string name, Transform parent, Vector3 position, float size, params string[] tags)
		{
			var tag = Make.Add<TagCollider>(name, parent);
			tag.transform.position = position;
			tag.gameObject.AddComponent<BoxCollider>().size = Vector3.one * size;
			tag.TagsAllowed = tags;
			return tag;
		}

		// The belly: a blend shape and a collider (a TagCollider) eased between two states.
		public static SonicStomachController Stomach(Transform character, float startSize)
		{
			var stomach = character.gameObject.AddComponent<SonicStomachController>();
			stomach.SkinnedMeshRend = Make.Add<SkinnedMeshRenderer>("Body", character);
			stomach.StartSize = startSize;
			stomach.ColliderObject = Collider("Belly", character, character.position, 1f).transform;
			stomach.StartColliderState = State("BellyThin", character, 0.6f);
			stomach.EndColliderState = State("BellyFat", character, 1.4f);
			return stomach;
		}

		static Transform State(string name, Transform character, float scale)
		{
			var t = Make.Go(name, character).transform;
			t.localPosition = new Vector3(0f, 0.5f, -0.3f * scale);
			t.localScale = Vector3.one * scale;
			return t;
		}
	}
}
