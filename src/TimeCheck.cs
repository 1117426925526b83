/*
 * Logs, with a label, the real seconds elapsed between Init and each ShowElapsedTime call.
 */
using UnityEngine;


public class TimeCheck
{
	private string _moduleName;
	private float _startTime;

	public void Init(string moduleName="")
	{
		_moduleName = moduleName;
		_startTime = Time.realtimeSinceStartup;
	}

	public void ShowElapsedTime()
	{
		Debug.LogFormat("##[info] ModuleName({0}) Elapsedtime : {1}", _moduleName, Time.realtimeSinceStartup - _startTime);
	}
}
