/*
 * Asset of audio and video question lists, loaded from Resources on first Instance access and
 * cached; a missing asset gives null and is retried next access.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalData : ScriptableObject
{
	private static LocalData instance = null;
	public static LocalData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Resources.Load<LocalData>("Data/LocalData");
			}
			return instance;
		}
	}

	public List<Jalvanor.Parakeet.Core.Data.Question> AudioQuestions;
	public List<Jalvanor.Parakeet.Core.Data.Question> VideoQuestions;
}
