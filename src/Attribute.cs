/*
 * Serializable group of one tank's scene references: weapon and armor renderers, speed effects,
 * fire renderers, muzzle points, recoil tweens and muzzle flashes.
 */
using UnityEngine;
[System.Serializable]
public class Attribute
{
	public MeshRenderer[] weapons;//武器渲染组件
	public MeshRenderer[] armors;//装甲渲染组件

	public Animation[] speedEffectAnima;
	public MeshRenderer[] speedEffectRender;

	public MeshRenderer weaponsFireRender;
	public MeshRenderer armorsFireRender;
	public int bullet=0;	//轨迹
	public Transform[] bulletPos;//炮口
	public TweenPosition[] gunTP;//组件后座动画
	public MuzzleFlashAnimate[] muzzle;//射击特效
}
