// Stands in for GUI Animator (GUIAnimSystem): GAui/GUIAnim slide a UI object in and out and fade it.
using System;
using UnityEngine;

namespace GUIAnimSystem
{
	public enum eGUIMove { Self, Children, SelfAndChildren, Self_And_Childs, FromTop, FromBottom, FromLeft, FromRight, FromUIBottom }
}

public class GAui : MonoBehaviour
{
	[Serializable] public class cMoveIn { public Vector3 BeginPos, Position; }
	[Serializable] public class cMoveOut { public Vector3 Position, EndPos; }

	public cMoveIn m_MoveIn = new cMoveIn();
	public cMoveOut m_MoveOut = new cMoveOut();
	public float moveTime = 0.3f, alpha = 1;
	public bool isIn;
	Vector3 from, to;
	float left;

	/// <summary>
	/// The eGUIMove argument is ignored and only this object moves, whereas the asset also animates
	/// children for values such as SelfAndChildren.
	/// </summary>
	public void MoveIn(GUIAnimSystem.eGUIMove how) { isIn = true; Move(m_MoveIn.BeginPos, m_MoveIn.Position); }
	public void MoveOut(GUIAnimSystem.eGUIMove how) { isIn = false; Move(m_MoveOut.Position, m_MoveOut.EndPos); }
	public void Anim_In_Fade() { alpha = 1; }
	public void Anim_Out_Fade() { alpha = 0; }

	void Move(Vector3 a, Vector3 b)
	{
		left = a == b ? 0 : moveTime;
		if (left <= 0) return;
		from = a;
		to = b;
		transform.localPosition = a;
	}

	void Update()
	{
		if (left <= 0) return;
		left -= Time.deltaTime;
		transform.localPosition = left <= 0 ? to : Vector3.Lerp(to, from, left / moveTime);
	}
}

public class GUIAnim : GAui
{
}
