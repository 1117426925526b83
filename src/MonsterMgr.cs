/*
 * Keeps the list of spawned NPC monsters and answers target queries against it. NPC.Despawn first
 * calls MobDead, which removes the monster from the list and raises OnMobDead. It then calls
 * Despawn, directly or after a delay, which recycles the GameObject and raises OnMobDestroy with
 * the monster's exp. Both events are invoked directly, so each must have a subscriber before these
 * calls. Every Find query skips dead monsters, and the list-returning queries return null instead
 * of an empty list when nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Managing the monsters spawned.
public class MonsterMgr
{
	/// <summary>
	/// Add does not check for duplicates, so adding the same NPC twice makes it count twice in
	/// every query.
	/// </summary>
	[SerializeField] private List<NPC>	_monsterList = new List<NPC>();

	public delegate void				DelegateMobDead(NPC monster);
	public event DelegateMobDead		OnMobDead;			// When die, monster is deleted from the list
	public delegate void				DelegateMobDestroy(bool isKeyMob, int exp, int mobIndex);
	public event DelegateMobDestroy		OnMobDestroy;		// When Despawn(), counting monster's exp

	public void Add(NPC mob)
	{
		_monsterList.Add(mob);
	}

	/// <summary>
	/// Returns the live list, so changes made by a caller change the manager's contents.
	/// </summary>
	public List<NPC> MonsterList
	{
		get { return _monsterList; }
	}

	public int Count
	{
		get { return _monsterList.Count; }
	}

	public int GetBossMonsterCount()
	{
		int count = 0;

		for (int i = 0; i < MonsterList.Count; ++i)
		{
			// Counts only an exact BOSS grade.
			if (MonsterList[i].CharProp.Grade == CHARACTERGRADE.BOSS)
			{
				++count;
			}
		}

		return count;
	}

	public int GetKeyMonsterCount()
	{
		int count = 0;

		for( int i = 0 ; i < MonsterList.Count ; ++i )
		{
			if(MonsterList[i].IsKeyMob) ++count;
		}

		return count;
	}

	public int GetKeyMonsterLiveCount()
	{
		int count = 0;

		for( int i = 0 ; i < MonsterList.Count ; ++i )
		{
			// Counts key monsters whose IsDead() is false.
			if(MonsterList[i].IsKeyMob && (!MonsterList[i].IsDead())) ++count;
		}

		return count;
	}
	
	// If dead, remove at the list and send Event
	public void MobDead(NPC monster)
	{
		if (monster == null)
		{
			Debug.LogWarning("##[Warning] if (monster == null) ");
			return;
		}

		// Removal comes before the event, so handlers already see the reduced Count.
		_monsterList.Remove(monster);

		OnMobDead(monster);
	}
	//End Function

	public void Despawn(NPC monster)
	{
		if (monster == null)
		{
			Debug.LogWarning("##[Warning] if (monster == null) ");
			return;
		}
		// Does not touch the list; callers remove the monster first through MobDead.
		monster.gameObject.Recycle();
		monster.IsCompleteDespawn = true;

		OnMobDestroy(monster.IsKeyMob, monster.CharProp.Exp, monster.MobIndex);
	}
	//End Function

	public NPC FindNearestTarget(Vector3 pos, float distance)
	{
		// A starting value larger than any expected distance, so the first monster within range
		// always becomes the target.
		float minDist = 99999.0f;
		float distFromTarget = 0.0f;
		NPC target = null;

		foreach (NPC monster in _monsterList)
		{
			if (monster.IsDead())
			{
				continue;
			}

			distFromTarget = Vector3.Distance(monster.CharTransform.position, pos);

			// Both comparisons are strict: with distance 5, a monster exactly 5 away is rejected,
			// and on equal distances the earlier monster is kept.
			if (distance > distFromTarget && minDist > distFromTarget)
			{
				minDist = distFromTarget;
				target = monster;
			}
		}

		return target;
	}

	public NPC FindNearestTargetInSameDir(Vector3 pos, Vector3 dir, float distance)
	{
		float minDist = 99999.0f;
		float distFromTarget = 0.0f;
		Vector3 vecDirToNpc = Vector3.zero;
		NPC target = null;

		foreach (NPC monster in _monsterList)
		{
			if (monster.IsDead())
			{
				continue;
			}

			vecDirToNpc = monster.CharTransform.position - pos;

			distFromTarget = Vector3.Distance(monster.CharTransform.position, pos);

			// A positive dot means the monster lies within 90 degrees of dir. For dir (1,0,0), a
			// monster at offset (-2,0,1) gives a negative dot and is skipped.
			if (distance > distFromTarget && minDist > distFromTarget && Vector3.Dot(dir.normalized, vecDirToNpc.normalized) > 0.0f)
			{
				minDist = distFromTarget;
				target = monster;
			}
		}

		return target;
	}

	public bool FindNearestHorizontalTarget(out NPC target, Vector3 pos, float minDistance, float maxDistance, float depth)
	{
		target = null;

		float	minDist = 99999.0f;

		for (int i = 0; i < _monsterList.Count; ++i)
		{
			if (_monsterList[i].IsDead())
				continue ;

			// This is the x-gap to the near edge of the monster's collider. For pos.x 0, monster x
			// 5 and collider width 2, the gap is 5 - 1 = 4; it becomes negative when pos lies
			// inside the collider's width.
			float	dist = Mathf.Abs(pos.x - _monsterList[i].CharTransform.position.x) - _monsterList[i].CharCollider.bounds.size.x / 2.0f;

			// Ties are not skipped, so a later monster at the same gap replaces the earlier one.
			if (minDist < dist || dist > maxDistance)
				continue ;

			float	depthDist = Mathf.Abs(pos.z - _monsterList[i].CharTransform.position.z);

			if (depthDist > depth)
				continue ;

			minDist = dist;
			target = _monsterList[i];
		}

		if (target != null)
		{
			// target stays set even when this returns false. The result is true only if the
			// nearest gap is at least minDistance and that monster is not in the air.
			return (minDistance <= minDist) && !target.IsAir;
		}
		return false;
	}

	// Find objects in Collider area.
	public List<TargetInfo> FindTargetInCollider(BoxCollider collider, Vector3 pos, bool sort = false)
	{
		TargetInfo targetInfo = null;
		List<TargetInfo> list = null;

		for (int i = 0; i < _monsterList.Count; ++i)
		{
			if (_monsterList[i].IsDead())
				continue ;

			// An axis-aligned bounds overlap test, not an exact collider shape test.
			if (_monsterList[i].CharCollider.bounds.Intersects(collider.bounds))
			{
				if (list == null)
					list = new List<TargetInfo>();

				targetInfo = new TargetInfo();
				targetInfo.Obj = _monsterList[i];
				targetInfo.Pos = _monsterList[i].CharTransform.position;
				// Distance is measured to the monster's transform position, not to its collider.
				targetInfo.Distance = Vector3.Distance(pos, targetInfo.Pos);
				list.Add(targetInfo);
			}
		}

		if (list != null && sort)
		{
			// Sorts nearest first only when sort is requested; otherwise the list keeps its order.
			list.Sort((data1, data2) => data1.Distance.CompareTo(data2.Distance));
		}

		return list;
	}

	// Find objects in range, and sorting is only for nearest one.
	public List<TargetInfo> FindTargetInRange(Vector3 pos, float range)
	{
		TargetInfo	info = null;
		List<TargetInfo>	list = null;

		for (int i = 0; i < _monsterList.Count; ++i)
		{
			if (_monsterList[i].IsDead())
				continue ;

			float	distance = Vector3.Distance(_monsterList[i].CharTransform.position, pos);

			// Inclusive, so a monster exactly at range is taken.
			if (range >= distance)
			{
				if (list == null)
					list = new List<TargetInfo>();

				info = new TargetInfo();
				info.Obj = _monsterList[i];
				info.Pos = _monsterList[i].CharTransform.position;
				info.Distance = Vector3.Distance(pos, info.Pos);
				list.Add(info);
			}
		}

		if (list != null)
		{
			// This query always returns its results nearest first.
			list.Sort((data1, data2) => data1.Distance.CompareTo(data2.Distance));
		}
		return list;
	}

	// Find the monsters in main camera area.
	public List<TargetInfo>	FindTargetInMainCamera()
	{
		TargetInfo	info = null;
		List<TargetInfo>	list = null;

		for (int i = 0; i < _monsterList.Count; ++i)
		{
			if (_monsterList[i].IsDead())
				continue ;

			Vector3	point = Camera.main.WorldToViewportPoint(_monsterList[i].CharTransform.position);

			// Viewport z above 0 means the monster is in front of the camera. The strict 0..1
			// bounds exclude monsters exactly on the screen edge.
			if (point.z > 0.0f && point.x > 0.0f && point.x < 1.0f && point.y > 0.0f && point.y < 1.0f)
			{
				if (list == null)
					list = new List<TargetInfo>();

				info = new TargetInfo();
				info.Obj = _monsterList[i];
				info.Pos = _monsterList[i].CharTransform.position;
				// No distance is computed here, so results stay in list order.
				info.Distance = 0.0f;
				list.Add(info);
			}
		}		
		return list;
	}

	public List<TargetInfo> FindTargetByProjectile(Vector3 pos, float radius)
	{
		TargetInfo	info = null;
		List<TargetInfo> list = null;

		for (int i = 0; i < _monsterList.Count; ++i)
		{
			if (_monsterList[i].IsDead())
				continue ;

			// Casts a ray from pos toward the collider's centre; the hit distance is where the ray
			// enters the monster's bounds.
			Ray ray = new Ray(pos, (_monsterList[i].CharCollider.bounds.center - pos).normalized);
			float distance = 0.0f;

			if ( !_monsterList[i].CharCollider.bounds.IntersectRay(ray, out distance) )
			{
				continue;
			}
			else
			{
				// Only positive hit distances up to radius are kept, and the results are sorted by
				// that hit distance.
				if ( distance > 0.0f )
				{
					// in _projMaxDistance
					if( radius >= distance )
					{
						if (list == null) list = new List<TargetInfo>();

						info = new TargetInfo();

						info.Obj = _monsterList[i];
						info.Pos = _monsterList[i].CharTransform.position;
						info.Distance = distance;

						list.Add(info);
					}
				}
			}
		}

		if ( list != null )
		{
			list.Sort((data1, data2) => data1.Distance.CompareTo(data2.Distance));
		}
		return list;
	}

	// Find the monsters in box
	public List<NPC> FindTargetInBox(VELDANIX.Rect rect)
	{
		List<NPC> list = null;

		for (int i = 0; i < _monsterList.Count; ++i)
		{
			if (_monsterList[i].IsDead())
				continue ;
		}

		return list;
	}

	// In damage-checking fans
	public List<NPC> FindTargetInSector(Vector3 pos, Vector3 direction, float relativeCenterX, float relativeCenterY, float angle, float radius)
	{
		// Squared values avoid a square root; the range check is strict.
		float sqrRadius = radius * radius;

		// The sector centre is shifted only in x and y; z stays at pos.z.
		Vector3 relativeCenter = pos;
		relativeCenter.x += relativeCenterX;
		relativeCenter.y += relativeCenterY;

		float halfAngle = angle / 2.0f;
		// When the half angle exceeds 90 degrees, every monster within the radius is accepted
		// without a direction check. For example, angle 200 gives a half angle of 100.
		bool isWideSector = (halfAngle > 90.0f);
		// Threshold compared against (1 - dot): a direction is inside the sector when its cosine
		// to direction is at least the cosine of the half angle in degrees.
		float angleThreshold = 1.0f - Mathf.Cos(halfAngle * Mathf.Deg2Rad);

		List<NPC> list = null;

		for (int i = 0; i < _monsterList.Count; ++i)
		{
			if (_monsterList[i].IsDead())
				continue;

			float sqrDist = (_monsterList[i].CharTransform.position - relativeCenter).sqrMagnitude;

			// In Range.
			if (sqrRadius > sqrDist)
			{
				if (isWideSector)
				{
					if (list == null)
						list = new List<NPC>();
					list.Add(_monsterList[i]);
					continue;
				}
				
				Vector3 normalizedDir = (_monsterList[i].CharTransform.position - relativeCenter).normalized;
				// direction is not normalized here and must be unit length for the threshold to
				// act as a cosine. With angle 90 the threshold is 1 - 0.707 = 0.293: a monster
				// straight ahead (dot 1) passes, and one at 60 degrees (dot 0.5) fails.
				float	dot = Vector3.Dot(direction, normalizedDir);

				// In Angle.
				if ( angleThreshold >= (1.0f- dot) )
				{
					if (list == null)
						list = new List<NPC>();

					list.Add(_monsterList[i]);
				}
			}
		}

		return (list);
	}
}

/// <summary>
/// Distance means the centre distance for collider and range queries, the ray hit distance for
/// projectile queries, and 0 for camera queries.
/// </summary>
public class TargetInfo
{
	public CommonChar	Obj;
	public Vector3		Pos;
	public float		Distance;
}
