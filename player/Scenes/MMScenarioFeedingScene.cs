// Scene set-up for `MMScenarioFeeding` (level 1): a sitting Sonic eats what the feeding tube drops or what is dragged to his mouth; full, he lowers the platform with the end trigger.
using UnityEngine;

namespace PlayerHost
{
	static class MMScenarioFeedingScene
	{
		public static void Build()
		{
			MovieMakerSet.Stage("Kitchen");

			// The platform is built before the end trigger because the trigger is parented to it
			// two steps below. EndTrigger parents first and then sets a world position, so the
			// trigger sits at (4, 1, 3), one unit above the platform, and moves with it.
			var platform = Make.Add<FeedingZonePlatform>("FeedingZonePlatform");
			platform.transform.position = new Vector3(4f, 0f, 3f);
			platform.gameObject.AddComponent<BoxCollider>().size = new Vector3(3f, 0.2f, 3f);
			platform.raisedY = 6f;
			platform.easeType = iTween.EaseType.easeInOutQuad;
			MovieMakerSet.EndTrigger(new Vector3(4f, 1f, 3f), platform.transform);

			var sonic = Make.Go("EatingSonic").transform;
			sonic.position = new Vector3(0f, 0.5f, 0f);
			// The stomach starts at size 0, and its Belly collider is placed at Sonic's world
			// position (0, 0.5, 0).
			var stomach = MovieMakerSet.Stomach(sonic, 0f);
			var eating = sonic.gameObject.AddComponent<SonicEatingController>();
			eating.StomachController = stomach;
			// Collider parents to Sonic and then sets a world position, so the mouth ends 0.8
			// above Sonic's origin. No tags are passed, so its TagsAllowed is an empty array.
			var mouth = MovieMakerSet.Collider("Mouth", sonic, new Vector3(0f, 1.3f, 0f), 0.5f);
			eating.FoodColliders = new[] { mouth };
			eating.MouthPosition = mouth.transform;
			eating.Neck = Make.Go("Neck", sonic).transform;
			eating.MaxFoodAmount = 6f;
			eating.EatSound = Make.Clip("eat");
			eating.SizeChangeSound = Make.Clip("stomach_stretch");
			// LowerPlatform is the only listener wired to onEatenEverything. The two loose foods
			// below carry Amounts 1 and 2, together 3 against the MaxFoodAmount of 6.
			eating.onEatenEverything.AddListener(platform.LowerPlatform);

			// A pet that eats whatever lands in its bowl.
			var chao = Make.Add<BasicEatingController>("Chao");
			chao.transform.position = new Vector3(-3f, 0.5f, 1f);
			// The chao's mouth sits at world (-3, 0.8, 1), 0.3 above the chao. The next line reads
			// it back from index 0 of the array just built.
			chao.FoodColliders = new[] { MovieMakerSet.Collider("ChaoMouth", chao.transform, new Vector3(-3f, 0.8f, 1f), 0.6f) };
			chao.MouthPosition = chao.FoodColliders[0].transform;
			chao.EatSound = Make.Clip("chao_eat");

			// Both loose foods have gravity off, which gives them Prop's drag of 4, and reset off.
			MovieMakerSet.Food("ChiliDog", new Vector3(1f, 1.3f, -1f), 1f, false, false);
			MovieMakerSet.Food("Burger", new Vector3(-1f, 1.3f, -1f), 2f, false, false);

			var tube = Make.Add<FeedingTube>("FeedingTube");
			tube.transform.position = new Vector3(0f, 2.5f, 0f);
			tube.FoodSpawnPos = Make.Go("FoodSpawn", tube.transform).transform;
			tube.FoodSpawnPos.position = new Vector3(0f, 1.9f, 0f);
			// Make.Prefab runs each builder at once, so each tube food also exists in the scene at
			// the origin with gravity on, besides being registered under its path.
			tube.FoodPrefabs = new[]
			{
				Make.Prefab("MovieMaker/TubeChiliDog", () => MovieMakerSet.Food("TubeChiliDog", Vector3.zero, 1f, true, false).gameObject),
				Make.Prefab("MovieMaker/TubeBurger", () => MovieMakerSet.Food("TubeBurger", Vector3.zero, 2f, true, false).gameObject),
			};
			tube.CameraPickupPrefab = Make.Prefab("MovieMaker/CameraPickup", () =>
			{
				var pickup = MovieMakerSet.Prop("CameraPickup", Vector3.zero, 0.5f);
				var unlock = pickup.AddComponent<CameraUnlock>();
				unlock.FoundClip = Make.Clip("camera_found");
				// The TagCollider added here is the one fetched on the next line. Its TagsAllowed
				// is "Player", and its event is wired to CameraFound.
				pickup.AddComponent<TagCollider>().TagsAllowed = new[] { "Player" };
				pickup.GetComponent<TagCollider>().TriggerEvent.AddListener(unlock.CameraFound);
				return pickup;
			});
			tube.SpawnSound = Make.Clip("tube_spawn");
			tube.ReadySound = Make.Clip("tube_ready");

			// The handle is dragged down past PullActivate to drop food, and back up past PullReset to arm it again.
			var handle = MovieMakerSet.Prop("FoodHandle", new Vector3(1.2f, 2.2f, 0f), 0.3f);
			// Prop already gave this gravity-free handle a drag of 4; 10 damps its motion harder.
			handle.GetComponent<Rigidbody>().drag = 10f;
			var pull = handle.AddComponent<PullString>();
			pull.ActivatePosition = Make.Go("PullActivate", tube.transform).transform;
			// The handle starts at y 2.2, which is 0.1 above PullReset at 2.1 and 0.8 above
			// PullActivate at 1.4. Both marks are children of the tube but are placed in world
			// space.
			pull.ActivatePosition.position = new Vector3(1.2f, 1.4f, 0f);
			pull.ResetPosition = Make.Go("PullReset", tube.transform).transform;
			pull.ResetPosition.position = new Vector3(1.2f, 2.1f, 0f);
			pull.ActivateSound = Make.Clip("pull_activate");
			pull.StretchSound = Make.Clip("pull_stretch");
			tube.FoodHandle = pull;
		}
	}
}
