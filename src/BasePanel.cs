/*
 * Base panel with empty virtual lifecycle hooks for subclasses, plus a serializable record that
 * rebuilds its enum panel type from the stored name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BasePanel : MonoBehaviour
{
	public	UIPanelType	type;

	public	virtual void	onEnter(){}
	public	virtual void	onPause(){}
	public	virtual void	onResume(){}
	public	virtual void	onExit(){}
}

[Serializable]
public class UIPanelInfo : ISerializationCallbackReceiver
{
	[NonSerialized]
	public	UIPanelType	panelType;

	public	string		panelTypeString;
	public	string		path;

	public void OnAfterDeserialize()
	{
		// Enum.Parse throws if the string is null or matches no UIPanelType member.
		panelType		= (UIPanelType)Enum.Parse(typeof(UIPanelType), panelTypeString);
	}
	public void OnBeforeSerialize()
	{
		//	No need to define.
	}
}
