using System;
using UnityEngine;

public class CrashReportToolWrapper 
{
    public static void Init()
    {}
	
	// 보고싶은 Local 예외 내용 처리	
	public static void LogHandledException(Exception ex)
	{
		Debug.LogErrorFormat ("##[Error] {0}\n{1}", ex.Message, ex.StackTrace);
	}
	
}
