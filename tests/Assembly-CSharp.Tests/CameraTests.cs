/*
 * Tests the camera rigs RBScript, moved through a Rigidbody2D, and RB3DScript, moved through a
 * Rigidbody. LevelWithRig loads scene 1, enlarges its background and builds the rig's body, which
 * the caller gives its drag. Each test then adds the script, moves Nelly or sends the rig, and
 * runs long enough for the damped body to settle before checking where it rests.
 */
using UnityEngine;
using Xunit;

namespace GameTests
{
	public class CameraTests : EngineTest
	{
		GameObject nelly;

		// a level with a 60 x 20 background seen by a camera 10 units in front of it
		T LevelWithRig<T>(out GameObject rig) where T : Component
		{
			StartGame();
			LoadScene(1);
			nelly = GameObject.Find("Nelly");
			// Scene 1's background box is 20 by 10; widening it to 60 by 20 gives the rig room to
			// travel before it meets the edges.
			GameObject.Find("Background").GetComponent<BoxCollider>().size = new Vector3(60f, 20f, 1f);
			Camera.main.transform.position = new Vector3(0f, 0f, 12f);
			GameObject made = null;
			T body = null;
			EngineHost.Build(() => {
				made = new GameObject("CameraRig");
				body = made.AddComponent<T>();
			});
			rig = made;
			return body;
		}

		[Fact]
		public void TheRigFollowsNellyStopsWithinItsDistanceAndKeepsInsideTheBackground()
		{
			GameObject rig;
			// With drag 2, each physics step scales the velocity by 1/(1 + 2dt), about 0.968 at dt
			// = 1/60 s, so the rig slows to a stop.
			LevelWithRig<Rigidbody2D>(out rig).drag = 2f;
			RBScript script = rig.AddComponent<RBScript>();
			nelly.transform.position = new Vector3(6f, -4.5f, 21.8f);
			EngineHost.Run(15f);
			Assert.InRange(6f - rig.transform.position.x, 0f, 2.8f);
			Assert.InRange(rig.transform.position.y, -2.8f, 2.8f);
			Assert.InRange(rig.GetComponent<Rigidbody2D>().velocity.magnitude, 0f, 0.1f);

			nelly.transform.position = new Vector3(40f, 3f, 21.8f);
			EngineHost.Run(30f);
			// Nelly is far past the background's right edge, so the rig is expected to stop at its
			// right-most point, 19.74, compared at one decimal.
			Assert.Equal(19.74f, script.rightMostPoint, 1);
			Assert.InRange(rig.transform.position.x, 19.5f, 19.9f);
			Assert.InRange(rig.transform.position.y, script.lowestPoint, script.highestPoint + 0.1f);

			// a sprite background of the same size sets the same limits
			RBScript spriteRig = null;
			EngineHost.Build(() => {
				// 6000 by 2000 pixels at the default 100 pixels per unit make a 60 by 20 sprite,
				// the box's size. Sprite.Create here does not read the texture, so null serves.
				GameObject.Find("Background").AddComponent<SpriteRenderer>().sprite = Sprite.Create(null, new Rect(0f, 0f, 6000f, 2000f), Vector2.zero);
				spriteRig = new GameObject("SpriteRig").AddComponent<RBScript>();
				spriteRig.gameObject.AddComponent<Rigidbody2D>();
			});
			// One frame lets the new rig work out its limits from the sprite.
			EngineHost.Frame(1f / 60f);
			Assert.Equal(script.rightMostPoint, spriteRig.rightMostPoint, 3);
			Assert.Equal(script.highestPoint, spriteRig.highestPoint, 3);
		}

		[Fact]
		public void TheRigIsSentBeamedAndHeldAsTold()
		{
			GameObject rig;
			LevelWithRig<Rigidbody2D>(out rig).drag = 2f;
			RBScript script = rig.AddComponent<RBScript>();
			EngineHost.Frame(1f / 60f);
			script.MoveRBToPosition(new Vector3(-8f, 2f, 0f));
			EngineHost.Run(20f);
			Assert.Equal(-8f, rig.transform.position.x, 0);
			Assert.Equal(2f, rig.transform.position.y, 0);
			Assert.False(script.send);
			EngineHost.Run(5f);
			Assert.Equal(-8f, rig.transform.position.x, 0); // waits for Nelly to move

			script.DisableHorizontalMovementAfterMovement();
			script.BeamRBToPosition(new Vector3(3f, 1f, 0f));
			// Beaming is expected to place the rig at once, with no frame run. With horizontal
			// movement off afterwards, only y follows Nelly to (15, 5).
			Assert.Equal(new Vector3(3f, 1f, 0f), rig.transform.position);
			EngineHost.Run(2f);
			Assert.True(script.disableHorizontal);
			nelly.transform.position = new Vector3(15f, 5f, 21.8f);
			EngineHost.Run(20f);
			Assert.Equal(3f, rig.transform.position.x, 1);
			Assert.True(rig.transform.position.y > 2f);
		}

		[Fact]
		public void TheRigidbodyRigFollowsNellyAndIsSentAsTold()
		{
			GameObject rig;
			LevelWithRig<Rigidbody>(out rig).drag = 2f;
			RB3DScript script = rig.AddComponent<RB3DScript>();
			nelly.transform.position = new Vector3(8f, -4.5f, 21.8f);
			EngineHost.Run(15f);
			Assert.InRange(8f - rig.transform.position.x, 0f, 2.8f);
			Assert.InRange(rig.transform.position.y + 1f, -2.8f, 2.8f);

			// The rig is sent to y 3 with vertical movement off afterwards, so dropping Nelly to y
			// -30 must leave it at 3.
			script.DisableVerticalMovementAfterMovement();
			script.MoveRBToPosition(new Vector3(-5f, 3f, rig.transform.position.z));
			EngineHost.Run(20f);
			Assert.Equal(-5f, rig.transform.position.x, 0);
			Assert.Equal(3f, rig.transform.position.y, 0);
			nelly.transform.position = new Vector3(-5f, -30f, 21.8f);
			EngineHost.Run(10f);
			Assert.Equal(3f, rig.transform.position.y, 0);
		}
	}
}
