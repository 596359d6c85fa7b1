/*
 * Moves COM to Startpos on start, then to FinalCOM after a random delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class PowerClutch : MonoBehaviour 
{

	
	public Transform Startpos;
	public Transform FinalCOM;
	public Transform COM;
	private void Start()
	{

		this.StartCoroutine (Power ());
	}
	public IEnumerator Power()
	{
		
		
		this.COM.position = this.Startpos.position;
		// Integer Range excludes the maximum, so the wait is 12, 13, 14 or 15 whole seconds.
		yield return new WaitForSeconds(UnityEngine.Random.Range(12,16));
		this.COM.position = this.FinalCOM.position;

	}
}
