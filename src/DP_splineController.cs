using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The road of the 3D run. Enemy trucks registered with AddEnemyNodes keep a place on the road
/// ahead of the player's truck; a run-through makes them swerve aside and drop behind the player,
/// then come back to their place. The boss is placed on the road by SetBossBattlePosition.
/// </summary>
public class DP_splineController : MonoBehaviour
{
	/// <summary>
	/// Points of the road from the player's truck forward; with fewer than two the road runs
	/// straight along this object's forward axis.
	/// </summary>
	public Transform[] nodes;

	/// <summary>
	/// Road distance of the first enemy's place; each later enemy is enemySpacing further on.
	/// </summary>
	public float firstEnemyDistance = 14f;
	public float enemySpacing = 8f;

	/// <summary>
	/// Road distance behind the player that a passed enemy drops back to.
	/// </summary>
	public float passedDistance = -12f;

	/// <summary>
	/// Seconds of a run-through at enemySpeed 1: the first half drops the enemy behind, the second
	/// half brings it back.
	/// </summary>
	public float runThruTime = 2f;

	/// <summary>
	/// Road length of one boss position unit; rate 1 is the closest the boss comes.
	/// </summary>
	public float bossDistanceUnit = 4f;

	public float smoothTime = 0.3f;

	/// <summary>
	/// Playback speed of the enemies' moves, set from the enemy trucks' speed.
	/// </summary>
	public float enemySpeed = 1f;

	private class EnemyNode
	{
		public GameObject truck;
		public float homeDistance;
		public float distance;
		public float distanceVelocity;
		public float offsetX;
		public float offsetXVelocity;
		public float targetDistance;
		public float targetOffsetX;
		public float runThruOffsetX;
		public bool dropBehind;
		public float runThruElapsed = -1f;   // < 0: not running through
		public bool bossControlled;
	}

	private List<EnemyNode> enemies = new List<EnemyNode>();

	/// <summary>
	/// Registers an enemy truck and gives it the next place on the road; the returned id addresses
	/// it in RunThruEnemy and SetBossBattlePosition.
	/// </summary>
	public int AddEnemyNodes(GameObject truck)
	{
		var node = new EnemyNode();
		node.truck = truck;
		node.homeDistance = firstEnemyDistance + enemySpacing * enemies.Count;
		node.distance = node.targetDistance = node.homeDistance;
		enemies.Add(node);
		Place(node);
		return enemies.Count - 1;
	}

	/// <summary>
	/// The player's truck passes every enemy on the road: each swerves to offsetX and drops behind,
	/// then returns to its place. The boss keeps its battle position.
	/// </summary>
	public void RunThruEnemy(float offsetX)
	{
		foreach (var node in enemies)
		{
			if (!node.bossControlled)
			{
				StartRunThru(node, offsetX, true);
			}
		}
	}

	/// <summary>
	/// An attack on one enemy: a won attack runs through it as above; a lost one only makes it
	/// swerve to offsetX and back while it keeps its place ahead.
	/// </summary>
	public void RunThruEnemy(float offsetX, int enemyId, bool won)
	{
		if (enemyId < 0 || enemyId >= enemies.Count)
		{
			return;
		}
		StartRunThru(enemies[enemyId], offsetX, won);
	}

	/// <summary>
	/// Puts enemy enemyId (the boss) positionX to the side and positionRate units ahead of the
	/// player; called every frame while the boss is on the road, so it takes over that enemy's
	/// place.
	/// </summary>
	public void SetBossBattlePosition(float positionX, int enemyId, float positionRate)
	{
		if (enemyId < 0 || enemyId >= enemies.Count)
		{
			return;
		}
		var node = enemies[enemyId];
		node.bossControlled = true;
		node.runThruElapsed = -1f;
		node.offsetX = node.targetOffsetX = positionX;
		node.distance = node.targetDistance = positionRate * bossDistanceUnit;
		node.distanceVelocity = node.offsetXVelocity = 0f;
		Place(node);
	}

	private void StartRunThru(EnemyNode node, float offsetX, bool dropBehind)
	{
		node.runThruElapsed = 0f;
		node.runThruOffsetX = offsetX;
		node.dropBehind = dropBehind;
	}

	void Update()
	{
		foreach (var node in enemies)
		{
			if (node.truck == null || node.bossControlled)
			{
				continue;
			}
			if (node.runThruElapsed >= 0f)
			{
				node.runThruElapsed += Time.deltaTime * enemySpeed;
				if (node.runThruElapsed < runThruTime * 0.5f)
				{
					node.targetOffsetX = node.runThruOffsetX;
					node.targetDistance = node.dropBehind ? passedDistance : node.homeDistance;
				}
				else
				{
					node.targetOffsetX = 0f;
					node.targetDistance = node.homeDistance;
				}
				if (node.runThruElapsed >= runThruTime)
				{
					node.runThruElapsed = -1f;
				}
			}
			float moveSmoothTime = smoothTime / Mathf.Max(enemySpeed, 0.01f);
			node.distance = Mathf.SmoothDamp(node.distance, node.targetDistance, ref node.distanceVelocity, moveSmoothTime);
			node.offsetX = Mathf.SmoothDamp(node.offsetX, node.targetOffsetX, ref node.offsetXVelocity, moveSmoothTime);
			Place(node);
		}
	}

	private void Place(EnemyNode node)
	{
		if (node.truck == null)
		{
			return;
		}
		Vector3 direction;
		Vector3 point = PointOnRoad(node.distance, out direction);
		// Sideways is to the right of the road's direction, level with the ground.
		Vector3 side = Vector3.Cross(Vector3.up, direction).normalized;
		node.truck.transform.position = point + side * node.offsetX;
	}

	/// <summary>
	/// The point distance along the road (negative: behind its start) and the road's direction
	/// there.
	/// </summary>
	private Vector3 PointOnRoad(float distance, out Vector3 direction)
	{
		if (nodes == null || nodes.Length < 2)
		{
			direction = transform.TransformPoint(Vector3.forward) - transform.position;
			direction.Normalize();
			return transform.position + direction * distance;
		}
		// Before the first point and past the last one the road goes on straight.
		int segment = 0;
		float start = 0f;
		while (true)
		{
			Vector3 a = nodes[segment].position;
			Vector3 b = nodes[segment + 1].position;
			float length = Vector3.Distance(a, b);
			direction = length > 0f ? (b - a) / length : Vector3.forward;
			bool last = segment + 2 >= nodes.Length;
			if (distance < 0f && segment == 0)
			{
				return a + direction * distance;
			}
			if (distance <= start + length || last)
			{
				return a + direction * (distance - start);
			}
			start += length;
			segment++;
		}
	}
}
