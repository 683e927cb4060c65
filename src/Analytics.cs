/*
 * Forwards revenue and event tracking calls to every registered tracker, in the order they were
 * added. Trackers receive calls only after being passed to AddRevenue or AddTracking.
 */
using UnityEngine;
using System.Collections.Generic;

public class Analytics : MonoSingleInstance<Analytics>, IRevenueTracking, IEventTracking
{
	private List<IRevenueTracking> RevenueList = new List<IRevenueTracking>();
	private List<IEventTracking> TrackingList =new List<IEventTracking>();


	public void AddRevenue(IRevenueTracking obj)
	{
		RevenueList.Add(obj);
	}
	public void AddTracking(IEventTracking obj)
	{
		TrackingList.Add(obj);
	}

	public void trackRevenueEvent( string PayKey)
	{
		for(int i=0;i<RevenueList.Count;i++)
		{
			RevenueList[i].trackRevenueEvent(PayKey);
		}
	}

	public void trackEvent(TrackingEventType eventToken)
	{
		foreach(IEventTracking item in TrackingList)
		{
			item.trackEvent(eventToken);
		}
	}

	// 스테이지 이벤트 로그를 전송한다.
	public void trackStageClearEvent(int MainNo, int SubNo, int level)
	{
		// Only levels of zero or below are forwarded. A positive level returns here before any
		// tracker sees it.
		if( level > 0 )
			return;

		foreach (IEventTracking item in TrackingList)
		{
			item.trackStageClearEvent(MainNo, SubNo, level);
		}
	}
}
