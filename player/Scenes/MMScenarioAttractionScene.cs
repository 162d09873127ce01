// Scene set-up for `MMScenarioAttraction` (level 3): a chili dog and a spike rhino pull Sonic when he is near; lure him with the chili dog to the end trigger.
using UnityEngine;

namespace PlayerHost
{
	static class MMScenarioAttractionScene
	{
		public static void Build()
		{
			MovieMakerSet.Stage("Meadow");
			MovieMakerSet.EndTrigger(new Vector3(4f, 1f, -2f));

			var dog = MovieMakerSet.Prop("ChiliDog", new Vector3(2f, 1f, 0f), 0.4f).AddComponent<Desirable>();
			dog.gameObject.AddComponent<CollisionSound>().Clip = Make.Clip("squish");

			var rhino = MovieMakerSet.Prop("SpikeRhino", new Vector3(-5f, 0.75f, 5f), 1.5f, 50f).AddComponent<SpikeRhino>();
			rhino.MaxDistance = 3f;
			rhino.AttractionPower = 60f;
			var thud = rhino.gameObject.AddComponent<CollisionSound>();
			thud.RandomClips = new[] { Make.Clip("rhino_thud1"), Make.Clip("rhino_thud2") };
			thud.RandomizePitch = true;
			thud.MinCollisionSpeed = 2f;
		}
	}
}
