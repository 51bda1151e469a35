/*
 * Shop panel whose showing and hiding only toggle a child root; Start moves its scroll view to the
 * top, a vertical normalized position of 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
	public class ShopWindow : Window
	{
		[SerializeField] private GameObject rootHolder;
		[SerializeField] private ScrollRect myRect;

		public override void Activate()
		{
			rootHolder.SetActive(true);
		}
		public override void Deactivate()
		{
			rootHolder.SetActive(false);
		}

		private void Start()
		{
			myRect.verticalNormalizedPosition = 1;
		}
		public override Transform GetRoot()
		{
			return rootHolder.transform;
		}
	}
}
