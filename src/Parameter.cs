/*
 * Serializable settings record of type numbers, bullet position transforms, timing values, a shot
 * count and a gun carriage with rotate speed defaulting to 80.
 */
using UnityEngine;
using System;

[Serializable]
public class Parameter
{
	public int fireType;
	public int rotateType;
	public int bulletPrefab;
	public Transform[] bulletPos;
	public float fireTime;
	public float intervalTime;
	public float singleIntervalTime;
	public int shootNum;
	public Transform gunCarriage;
	public float gunRotateSpeed=80f;
}
