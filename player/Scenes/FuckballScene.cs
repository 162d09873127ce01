// Scene set-up for `Fuckball`: a first-person player, a crate and an unfuckable floor under the ball's spawn point (FuckballController, FuckBall).
using UnityEngine;
using UnityEngine.UI;

namespace PlayerHost
{
	static class FuckballScene
	{
		public static void Build()
		{
			var floor = Make.Add<BoxCollider>("Floor");
			floor.size = new Vector3(20f, 1f, 20f);
			floor.transform.position = new Vector3(0f, -0.5f, 0f);
			floor.tag = "Unfuckable";
			Make.Add<BoxCollider>("Crate").transform.position = new Vector3(0f, 0.5f, 0f);
			var player = Make.Add<FirstPersonDrifter>("Player");
			player.transform.position = new Vector3(3f, 1f, 0f);

			var ball = Make.Prefab("Fuckball", () =>
			{
				var b = Make.Add<FuckBall>("Fuckball");
				b.transform.localScale = Vector3.one * 0.5f;
				b.gameObject.AddComponent<SphereCollider>();
				b.gameObject.AddComponent<Rigidbody>();
				b.sound = b.gameObject.AddComponent<AudioSource>();
				b.sound.clip = Make.Clip("fuckballhit");
				b.sound.playOnAwake = false;
				return b;
			});

			var canvas = Make.Add<Canvas>("Canvas").transform;
			var controller = Make.Add<FuckballController>("FuckballController");
			controller.fuckballIcon = Make.Add<Image>("FuckballIcon", canvas);
			controller.fuckball = ball.gameObject;
			controller.spawnPoint = Make.Go("SpawnPoint").transform;
			controller.spawnPoint.position = new Vector3(0f, 5f, 0f);
			controller.spawnParticle = controller.spawnPoint.gameObject.AddComponent<ParticleSystem>();
			controller.spawnParticle.playOnAwake = false;
			controller.spawnClip = Make.Clip("fuckballspawn");
			// Stands for the scene's persistent call to FuckBall.UnlockFuckball (no script calls it).
			Make.Button("UnlockFuckball", canvas, ball.UnlockFuckball);
		}
	}
}
