/*
 * A board cell whose Full, Touched, Protected and Capacity setters store the value and then
 * redraw. Redrawing sets the child "Sprite" renderer's image to one of four sprites loaded from
 * Resources, chosen by the Full and Protected pair; Touched and Capacity do not change the choice.
 * Heart cells are never redrawn.
 */
using UnityEngine;
using Gamelogic.Grids;

namespace Tordara.Grids
{
	public class GameCell : SpriteCell
	{
		private bool _full;
		private bool _touched;
		private bool _protected;
		private int _capacity;

		public GameCell () : base()
		{
			
		}

		public bool Full
		{
			set 
			{ 
				_full = value;

				UpdatePresentation();
			}
			get { return _full; }
		}

		public bool Touched
		{
			set 
			{ 
				_touched = value;

				UpdatePresentation();
			}
			get { return _touched; }
		}

		public bool Protected
		{
			set 
			{ 
				_protected = value;

				UpdatePresentation();
			}
			get { return _protected; }
		}

		public int Capacity 
		{
			set 
			{ 
				_capacity = value;

				UpdatePresentation();
			}
			get { return _capacity; }
		}

		public void UpdatePresentation ()
		{		
			// Heart cells keep their own image.
			if (tag == "HexHeart") return;
			// Needs a child named Sprite that has a SpriteRenderer.
			var child = (SpriteRenderer) transform.FindChild("Sprite").GetComponent(typeof(SpriteRenderer));

			// Neither flag gives the empty sprite, both give the shield, protected only gives the
			// empty shield, and full only gives the full sprite.
			if (!_full && !_protected)
			{
				var emptyFlatHexSprite = (Sprite)Resources.Load("FlatHexEmpty", typeof(Sprite));
				child.sprite = emptyFlatHexSprite;
			}
			else if (_protected && _full) 
			{
				var protectedSprite = (Sprite)Resources.Load("FlatHexShield", typeof(Sprite));
				child.sprite = protectedSprite;
			}
			else if (_protected && !_full) 
			{
				var emptyProtectedSprite = (Sprite)Resources.Load("FlatHexEmptyShield", typeof(Sprite));
				child.sprite = emptyProtectedSprite;
			}
			else
			{
				var fullFlatHexSprite = (Sprite)Resources.Load("FlatHexFull", typeof(Sprite));
				child.sprite = fullFlatHexSprite;
			}
			
		}
	}
}
