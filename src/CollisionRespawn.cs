/*
 * Marks an object with where a vehicle respawns: the spawn point or a checkpoint.
 */
using UnityEngine;

public class CollisionRespawn : MonoBehaviour
{
	public enum RespawnTypes
	{
		spawnPoint,
		checkpoint
	}

	public RespawnTypes respawnType;
}
