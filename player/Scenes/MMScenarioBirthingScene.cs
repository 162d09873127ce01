// Scene set-up for `MMScenarioBirthing` (level 2): a full Sonic births a batch for each hard enough hit on his belly (a thrown anvil, or the camera man landing on him).
using UnityEngine;

namespace PlayerHost
{
	/// <summary>
	/// Builds a stage and a birthing controller around a stomach, plus prefabs for the batches and
	/// an anvil to throw.
	/// </summary>
	static class MMScenarioBirthingScene
	{
		public static void Build()
		{
			MovieMakerSet.Stage("Nursery");
			MovieMakerSet.EndTrigger(new Vector3(-4f, 1f, 4f));

			var sonic = Make.Go("BirthingSonic").transform;
			sonic.position = new Vector3(0f, 0.5f, 0f);
			var birthing = sonic.gameObject.AddComponent<SonicBirthingController>();
			birthing.StomachController = MovieMakerSet.Stomach(sonic, 1f);
			// The only stomach collider is the TagCollider on the stomach's collider object.
			birthing.StomachColliders = new[] { birthing.StomachController.ColliderObject.GetComponent<TagCollider>() };
			birthing.SpawnPos = Make.Go("BirthSpawn", sonic).transform;
			// Set after parenting, so (0, 0.6, -1) is a world position. The rotation points the
			// spawn toward -z.
			birthing.SpawnPos.position = new Vector3(0f, 0.6f, -1f);
			birthing.SpawnPos.rotation = Quaternion.LookRotation(Vector3.back);
			birthing.Neck = Make.Go("Neck", sonic).transform;
			birthing.SingleBirthSound = Make.Clip("birth_pop");
			birthing.SizeChangeSound = Make.Clip("stomach_stretch");

			// Each prefab is built by its factory under the given name; the egg is a plain prop.
			var egg = Make.Prefab("MovieMaker/Egg", () => MovieMakerSet.Prop("Egg", Vector3.zero, 0.3f));
			var baby = Make.Prefab("MovieMaker/BabySonic", () =>
			{
				var root = Make.Go("BabySonic");
				var character = root.AddComponent<SonicController>();
				var hips = MovieMakerSet.Prop("Hips", Vector3.zero, 0.4f);
				hips.transform.SetParent(root.transform, false);
				character.MainRigidBody = hips.GetComponent<Rigidbody>();
				character.Head = hips.transform;
				return root;
			});
			// Three batches weighted 1, 1 and 2: one egg, two eggs, and one baby.
			birthing.BirthBatches = new[] { Batch(1f, egg), Batch(1f, egg, egg), Batch(2f, baby) };

			MovieMakerSet.Prop("Anvil", new Vector3(1.5f, 1f, -1f), 0.5f, 15f);
		}

		/// <summary>
		/// The prefabs come in as a params list, so a batch can name the same prefab more than
		/// once.
		/// </summary>
		static SonicBirthingController.BirthBatch Batch(float weight, params GameObject[] prefabs)
		{
			return new SonicBirthingController.BirthBatch { Prefabs = prefabs, Weight = weight };
		}
	}
}
