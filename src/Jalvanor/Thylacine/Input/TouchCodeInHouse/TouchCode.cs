/*
 * Lazily creates one shared TouchCodeController the first time Singleton is read and returns that
 * same instance afterwards.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Input.TouchCodeInHouse
{
	public class TouchCode
	{
		protected static TouchCodeController _controller = null;
		public static TouchCodeController Singleton
		{
			get
			{
				if(_controller == null)
				{
					InitializeController();
				}
				return _controller;
			}
		}

		protected static void InitializeController()
		{
			_controller = new TouchCodeController();
		}
	}
}
