/*
 * Creates one shared AuthenticationController on first access through a double-checked lock and
 * returns that same object on every later access.
 */
using System;
using System.Security.Cryptography;
using Jalvanor.Thylacine.Commons.Async;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.Backend
{
	public sealed class AuthenticationController
	{
		private static volatile AuthenticationController _Instance;


		private static object syncRoot = new Object();

		public static AuthenticationController Instance
		{
			get
			{
				if (_Instance == null)
				{
					lock (syncRoot)
					{
						// Checked again under the lock because another thread may have created the
						// instance while this one waited.
						if (_Instance == null)
							_Instance = new AuthenticationController();
					}
				}

				return _Instance;
			}
		}

		public AuthenticationController()
		{
		}

	}
}
