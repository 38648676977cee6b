/*
 * Animates the mission rank display from a Hashtable. AnimateRankInfo starts a coroutine: with
 * "AnimateRankStar" it tweens the progress slider through iTween, whose update callback writes
 * progressSlider. On a level change it first fills the bar to 1, then, unless the new points are
 * zero, TweenNext runs a second tween from 0. With "AnimateRankTitle" it plays a particle effect
 * and refreshes the rank info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionListBoardController : SaloonMissionListBoardController
{
		protected static readonly string PARTICLE_CHANGE_RANKTITLE 	= "Saloon/MissionBoard/MissionChangeTitle";
		/// <summary>
		/// last* hold the values before the change and temp* the values after; they are fields so
		/// TweenNext can read them once the first tween completes.
		/// </summary>
		public  int lastLevel = -1;
		public int tempLevel = -1;
		public int lastPoints = -1;
		public int tempPoints = -1;
		public int lastMaxPoints = -1;
		public int tempMaxPoints = -1;
		private ParticleSystem ps;
		public void AnimateRankInfo(Hashtable data)
		{
			StartCoroutine(AnimateRankInfoCo(data));
		}
		
		public IEnumerator AnimateRankInfoCo(Hashtable data)
		{
			if(data.Contains("AnimateRankStar"))
			{
				//play an rankup animation.
				//find the data in data.
				lastLevel = System.Convert.ToInt32(data["lastLevel"]);
				tempLevel = System.Convert.ToInt32(data["tempLevel"]);
				lastPoints = System.Convert.ToInt32(data["lastPoints"]);
				tempPoints = System.Convert.ToInt32(data["tempPoints"]);
				lastMaxPoints = System.Convert.ToInt32(data["lastMaxPoints"]);
				tempMaxPoints = System.Convert.ToInt32(data["tempMaxPoints"]);
				// Same level: both ratios use lastMaxPoints; for example, 30 to 60 of 100 tweens
				// from 0.3 to 0.6.
				if(lastLevel == tempLevel)
				{
					//only change the process bar, there is no rank title change.
					iTween.ValueTo(this.gameObject,iTween.Hash("from",(float)lastPoints / (float)lastMaxPoints,"to",(float)tempPoints / (float)lastMaxPoints,
		                       "time", 1.0f,"onupdatetarget", this.gameObject,"onupdate","TweenUpdateCallBack" ,"onComplete","TweenOver","oncompletetarget",this.gameObject,"easetype",iTween.EaseType.easeOutQuad));
				}
				else {
					//first scale it to 1 then the rank title and rank level can be changed.
					if(tempPoints == 0)
					{
						// With zero new points the bar only fills to 1 (for example, 80 of 100
						// goes from 0.8 to 1.0) and finishes at TweenOver without a second tween.
						iTween.ValueTo(this.gameObject,iTween.Hash("from",(float)lastPoints / (float)lastMaxPoints,"to",(float)lastMaxPoints / (float)lastMaxPoints,
		                       "time", 1.0f,"onupdatetarget", this.gameObject,"onupdate","TweenUpdateCallBack" ,"onComplete","TweenOver","oncompletetarget",this.gameObject,"easetype",iTween.EaseType.easeOutQuad));
					}
					else 
					{
						// Completion goes to TweenNext, which restarts the bar from 0 toward the
						// new level's ratio.
						iTween.ValueTo(this.gameObject,iTween.Hash("from",(float)lastPoints / (float)lastMaxPoints,"to",(float)lastMaxPoints / (float)lastMaxPoints,
		                       "time", 1.0f,"onupdatetarget", this.gameObject,"onupdate","TweenUpdateCallBack" ,"onComplete","TweenNext","oncompletetarget",this.gameObject,"easetype",iTween.EaseType.easeOutQuad));
					}
					
					
				}
			}
			else if(data.Contains("AnimateRankTitle"))
			{
				Hashtable rankInfo = ParseRankInfo(data);
				//play rankchange partical effect.
				AnimateRankTitle();
				RefreshRankInfo(rankInfo);
			}
			
			// All the work above runs before this single yield, on the first frame of the
			// coroutine.
			yield return null;
		}

		/// <summary>
		/// Empty target for iTween's oncomplete message, so the tween has a method to call.
		/// </summary>
		private void TweenOver()
		{
		}
		

		private void TweenNext()
		{
			//last level is not equal to the temp current.
			//reset the slider to 0.
			iTween.ValueTo(this.gameObject,iTween.Hash("from",0,"to",(float)tempPoints / (float)tempMaxPoints,
		                       "time", 1.0f,"onupdatetarget", this.gameObject,"onupdate","TweenUpdateCallBack" ,"onComplete","TweenOver","oncompletetarget",this.gameObject,"easetype",iTween.EaseType.easeOutQuad));
		}

		private void TweenUpdateCallBack(float newValue)
		{
			progressSlider.sliderValue = newValue;
		}
		
		/// <summary>
		/// Copies the TMissionRankInfo under "RankInfo" into the keys RefreshRankInfo reads.
		/// </summary>
		private Hashtable ParseRankInfo(Hashtable data)
		{
			TMissionRankInfo rankInfo = data["RankInfo"] as TMissionRankInfo;
			Hashtable ret = new Hashtable();
			ret["ranktitle"] = rankInfo.Rank_title;
			ret["ranklevel"] = rankInfo.Rank_level;
			ret["currentrankpoints"] = rankInfo.Current_points;
			ret["maxrankpoints"] = rankInfo.Max_points;
			return ret;
		}
		
		/// <summary>
		/// Loads the rank-change particle prefab from Resources, parents it at the cowhand's origin
		/// turned 180 degrees about Y, and plays it; ps keeps only the latest one.
		/// </summary>
		protected void AnimateRankTitle()
		{
			GameObject particle = Instantiate(Resources.Load(PARTICLE_CHANGE_RANKTITLE)) as GameObject;
			particle.transform.parent = cowhand.transform;
			particle.transform.localPosition = Vector3.zero;
			particle.transform.localRotation = Quaternion.Euler(0.0f,180.0f,0.0f) ;
			particle.transform.localScale = Vector3.one;
			ps = particle.GetComponent<ParticleSystem>();
			ps.Play();
			
		}
		

}
