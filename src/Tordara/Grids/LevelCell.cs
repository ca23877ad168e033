/*
 * A level select button whose object name is its level number. On Awake it reads completion from
 * ApplicationModel and redraws; a level whose predecessor is not complete removes itself. Clicking
 * records the level as current and loads the scene named "level" plus the name.
 */
using UnityEngine;
using Gamelogic.Grids;

namespace Tordara.Grids
{
	public class LevelCell : SpriteCell
	{
		private bool _levelComplete;

		public LevelCell() : base()
		{

		}


		public void Awake ()
		{		
			LevelComplete = ApplicationModel.isLevelComplete(getLevel());
			base.Awake ();
		}

		public bool LevelComplete
		{
			set 
			{ 
				_levelComplete = value;
				UpdatePresentation();

			}
			get { return _levelComplete; }
		}

		public int getLevel()
		{
			// The name must parse as an integer, or this throws.
			return int.Parse(name);
		}

		public void OnClick()
		{
			ApplicationModel.setCurrentLevel(getLevel());
			// For example, name "3" loads scene level3.
			Application.LoadLevel("level"+ name);
		}

		public void UpdatePresentation ()
		{
			// Level 0 is always shown.
			if (getLevel() != 0 && !ApplicationModel.isLevelComplete(getLevel() - 1))
			{
				DestroyImmediate(gameObject);
				return;
			}


			var child = (SpriteRenderer) transform.FindChild("Sprite").GetComponent(typeof(SpriteRenderer));

			if (!_levelComplete)
			{
				var sprite = (Sprite)Resources.Load("HexCircleEmpty", typeof(Sprite));
				child.sprite = sprite;
				child.color = ExampleUtils.Colors[3];
			}
			else if (name == "0") 
			{
				var sprite = (Sprite)Resources.Load("Sun", typeof(Sprite));
				child.sprite = sprite;
				child.color = ExampleUtils.Colors[2];
			}
			else
			{
				var sprite = (Sprite)Resources.Load("HexCircle", typeof(Sprite));
				child.sprite = sprite;
				// Completed levels past 0 are tinted by the palette entry at their own level
				// number.
				child.color = ExampleUtils.Colors[getLevel()];
			}

		}
	}

}
