using UnityEngine;
using Xunit;

/// <summary>J12-J18: enemies, bosses, snakes and set pieces, hit as the game delivers it.</summary>
public class EnemyTests : GameTest
{
	/// <summary>Ground, the player at x 0 with the sword tagged "Weapon" as the scene has it, the camera.</summary>
	static TALTADORCharacterController Level(System.Action more)
	{
		return StartLevel(() => {
			Scenes.Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 4f));
			TALTADORCharacterController p = Scenes.Player(new Vector3(0f, 0.5f, 0f));
			p.GetComponentInChildren<TALTADORPlayerWeapon>().tag = "Weapon";
			// The camera's lerp keeps its offsets divided by LerpSpeed: these centre the player.
			TALTADORCameraController cam = Scenes.MainCamera(p.gameObject);
			cam.HorizontalAlignment = 0f;
			cam.Distance = 0.5f;
			more();
		});
	}

	/// <summary>The attack key; the controller enters the attack state and its clip swings the
	/// sword's collider in and out, so the host does both.</summary>
	static void Swing(TALTADORCharacterController player)
	{
		Collider sword = player.GetComponentInChildren<TALTADORPlayerWeapon>().collider;
		StandIn.Press(KeyCode.X);
		StandIn.Frame();
		player.anim.Play("KnightAttackAnim_1");
		StandIn.Frame();
		sword.enabled = true;
		StandIn.Release(KeyCode.X);
		StandIn.Frame(2);
		sword.enabled = false;
		player.anim.Play("Idle");
		StandIn.Frame();
	}

	static GameObject Body(string name, Vector3 pos, Vector3 size, string tag = "Untagged", bool gravity = true)
	{
		GameObject go = Scenes.Box(name, pos, size);
		go.tag = tag;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.useGravity = gravity;
		rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		return go;
	}

	/// <summary>An inactive child holding a particle system, as the effects are.</summary>
	static GameObject Effect(string name, GameObject parent)
	{
		GameObject fx = Scenes.Make(name, parent.transform, typeof(ParticleSystem));
		fx.SetActive(false);
		return fx;
	}

	[Fact]
	public void EnemyPatrolsAttacksInReachAndDiesBySwordIntoItsRagdoll()
	{
		TALTADOREnemyController enemy = null;
		TALTADORCharacterController player = Level(() => {
			GameObject go = Body("Enemy", new Vector3(3.8f, 0.5f, 0f), new Vector3(0.8f, 1f, 1f), "Enemy");
			GameObject art = Scenes.Make("EnemyArt", go.transform, typeof(Animator), typeof(SpriteRenderer));
			enemy = go.AddComponent<TALTADOREnemyController>();
			enemy.EnemyObject = art;
			enemy.EnemyObjects = new GameObject[0];
			enemy.RagdollObject = Scenes.Make("Ragdoll", go.transform);
			enemy.RagdollBody = Body("Pelvis", new Vector3(3.8f, 1f, 0f), new Vector3(0.3f, 0.3f, 0.3f));
			enemy.RagdollBody.transform.SetParent(enemy.RagdollObject.transform, true);
			enemy.RagdollObject.SetActive(false);
		});
		Animator anim = enemy.GetComponentInChildren<Animator>();
		StandIn.Frame(60);
		Assert.Equal(3.8f, enemy.transform.position.x, 1);
		Assert.True(enemy.transform.localScale.x < 0f); // faces the player on its left
		StandIn.Frame(100);
		Assert.True(enemy.transform.position.x < 2.1f); // walked from 3.5 s on
		Assert.True(anim.GetBool("Attack"));

		Swing(player);
		Assert.True(enemy.RagdollObject.activeSelf);
		Assert.True(enemy.RagdollBody.rigidbody.velocity.x > 0f);
		Assert.False(player.Death);
		StandIn.Frame(80);
		Assert.True(enemy == null);
	}
}
