/*
 * A Cocos2D layer that files its tile sprites in a map of grid cells so that only sprites near the
 * visible area are drawn. AddTileChild files each sprite under every cell its bounds touch and
 * hides it. Each Position change runs UpdateVisibleTiles, which shows the sprites in on-screen
 * cells and hides those that have left the view. ProcessCommands applies the commands queued on
 * the layer in order, to move, scale or tint it. AddChild tints children as they arrive, so a Tint
 * command only affects children added after it runs.
 */
using System.Collections.Generic;
using System.Globalization;
using Cocos2D;

namespace SyteVik
{
	public class CNLevelLayer : CCLayer
	{
        /// <summary>
        /// Cell range shown at the last update, with inclusive starts and exclusive ends.
        /// UpdateVisibleTiles compares against it to skip an unchanged view and to reach cells that
        /// have just left the view.
        /// </summary>
        private int MyLastStartX;
        private int MyLastStartY;
        private int MyLastEndX;
        private int MyLastEndY;

		public CCPoint ScrollSpeed { get; set; }
		public List<CNCommand> Commands { get { return PCommands; } }
		public bool OmitZOrder { get; set;	}
		public Dictionary<int, List<CNSprite>> Tiles { get { return PTiles; } }
        public string LayerName { get; set; }
        public bool IsAnimationLayer { get; set; }
        public bool ShouldTint { get; set; }
        public CCColor3B TintColor { get; set; }

		private List<CNCommand> PCommands = new List<CNCommand>();
		private Dictionary<int, List<CNSprite>> PTiles = new Dictionary<int, List<CNSprite>>();

		public CNLevelLayer()
			: base()
		{
			ScrollSpeed = new CCPoint(1, 1);
			OmitZOrder = false;
            LayerName = string.Empty;
            IsAnimationLayer = false;
            ShouldTint = false;
            TintColor = new CCColor3B(32, 32, 32);

            MyLastStartX = 0;
            MyLastEndX = 0;
            MyLastStartY = 0;
            MyLastEndY = 0;
		}

		public void AddTileChild(CNSprite child, int zOrder)
		{
			AddChild(child, zOrder);
			// Children of an animation layer stay visible and are not filed in the cell map.
			if(IsAnimationLayer)
				return;

			CCRect box = child.BoundingBox;
            // Bounds are converted to cell units and both loops below include their ends; with a
            // cell size of 32, a box from 10 to 70 covers columns 0 through 3.
            int minTileX = (int)System.Math.Floor((double)(box.MinX / General.TileCellSize));
            int minTileY = (int)System.Math.Floor((double)(box.MinY / General.TileCellSize));
            int maxTileX = (int)System.Math.Ceiling((double)(box.MaxX / General.TileCellSize));
            int maxTileY = (int)System.Math.Ceiling((double)(box.MaxY / General.TileCellSize));
			int key;
			for(int x = minTileX; x <= maxTileX; x++)
			{
				for(int y = minTileY; y <= maxTileY; y++)
				{
					// The key is the row times the screen width in cells plus the column, with the
					// column negated in negative rows; with a width of 10, cell (3,2) gives 23 and
					// cell (3,-1) gives -13.
					key = y * (int)General.TileScreenSize.Width + (y < 0 ? -x : x);
					if(!Tiles.ContainsKey(key))
						Tiles[key] = new List<CNSprite>();
					Tiles[key].Add(child);
					// CellNos lets the sprite remove itself from these lists in its Cleanup.
					if(!child.CellNos.Contains(key))
						child.CellNos.Add(key);
				}
			}
			// Stored in cell units; UpdateVisibleTiles uses it to keep sprites that span several
			// cells visible.
			child.TileBoundingBox = new CCRect(minTileX, minTileY, maxTileX - minTileX, maxTileY - minTileY);
			// The sprite stays hidden until UpdateVisibleTiles finds one of its cells on screen.
			child.Visible = false;
		}

        public override void AddChild(CCNode child, int zOrder, int tag)
        {
            if (ShouldTint && child is CCSprite)
                ((CCSprite)child).Color = TintColor;
            base.AddChild(child, zOrder, tag);
        }

        /// <summary>
        /// Every move of the layer refreshes which tiles are shown.
        /// </summary>
        public override CCPoint Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                base.Position = value;
                UpdateVisibleTiles();
            }
        }

        private void UpdateVisibleTiles()
        {
            // A hidden layer keeps its last range, so the first move after it is shown again
            // compares against that range.
            if (!Visible)
                return;

            // The layer moves opposite to the view, so its negated position gives the first
            // on-screen cell; PositionX -100 with a cell size of 32 gives column 3.
            int startColumn = (int)System.Math.Floor((double)(-PositionX / General.TileCellSize));
            int startRow = (int)System.Math.Floor((double)(-PositionY / General.TileCellSize));
            // The exclusive end lies one cell past a screen's worth of cells, which covers cells
            // that are only partly in view.
            int endColumn = startColumn + (int)General.TileScreenSize.Width + 1;
            int endRow = startRow + (int)General.TileScreenSize.Height + 1;
            if (MyLastStartX == startColumn && MyLastStartY == startRow && MyLastEndX == endColumn && MyLastEndY == endRow)
                return;

            int loopStartColumn = startColumn;
            int loopStartRow = startRow;
            int loopEndColumn = endColumn;
            int loopEndRow = endRow;

            // Widening the loops to take in the last range as well reaches cells that have just
            // scrolled off, so their sprites can be hidden.
            if (MyLastStartX < loopStartColumn) loopStartColumn = MyLastStartX;
            if (MyLastEndX > loopEndColumn) loopEndColumn = MyLastEndX;
            if (MyLastStartY < loopStartRow) loopStartRow = MyLastStartY;
            if (MyLastEndY > loopEndRow) loopEndRow = MyLastEndY;

            int key;
            for (int column = loopStartColumn; column < loopEndColumn; column++) // column is x
            {
                for (int row = loopStartRow; row < loopEndRow; row++) // row is y
                {
                    key = (row < 0 ? -column : column) + row * (int)General.TileScreenSize.Width; // key is cell id
                    if (Tiles.ContainsKey(key))
                    {
                        List<CNSprite> tiles = Tiles[key];
                        for (int i = 0; i < tiles.Count; i++)
                        {
                            CNSprite tile = tiles[i];
                            if (column >= startColumn && column < endColumn && row >= startRow && row < endRow) // i.e. cell is inside the current screen
                            {
                                if (!tile.Visible)
                                    tile.Visible = true;
                            }
                            else
                            {
                                // A sprite filed in several cells stays visible while its cell
                                // bounds still overlap the current range, even when this cell is
                                // off screen.
                                if (tile.TileBoundingBox.MaxX >= startColumn &&
                                     tile.TileBoundingBox.MinX <= endColumn &&
                                     tile.TileBoundingBox.MaxY >= startRow &&
                                     tile.TileBoundingBox.MinY <= endRow)
                                    continue; // - Do not set visible to false if bounding boxes overlap
                                if (tile.Visible)
                                    tile.Visible = false;
                            }
                        }
                    }
                }
            }

            // The range is saved only after a full pass; the early returns above leave the
            // previous range in place.
            MyLastStartX = startColumn;
            MyLastStartY = startRow;
            MyLastEndX = endColumn;
            MyLastEndY = endRow;
        }

		public void ProcessCommands()
		{
			// Commands are taken from the front. A true result stops processing and leaves the
			// remaining commands queued; the base handler always returns false.
			while(Commands.Count > 0)
			{
				CNCommand command = Commands[0];
				Commands.RemoveAt(0);
				if(ProcessSingleCommand(command))
					break;
			}
		}

		protected virtual bool ProcessSingleCommand(CNCommand command)
		{
			switch(command.Name)
			{
				case "Move":
					if(command.Value == "Center")
					{
						AnchorPoint = new CCPoint(0, 0);
						// Writing base.Position directly means this shift does not trigger
						// UpdateVisibleTiles.
						base.Position += General.GameAreaSize / 2;
					}
					else
					{
						// Value has the form XxY in invariant culture; "40x-12.5" shifts the layer
						// by (40, -12.5).
						string[] coordinates = command.Value.Split('x');
						base.Position += new CCPoint(System.Convert.ToSingle(coordinates[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(coordinates[1], CultureInfo.InvariantCulture));
					}
					break;
				case "Scale":
					if(command.Value == "Screen")
						Scale = Scale * (General.ScreenScale / General.GameAreaScale);
					break;
                case "Tint":
                    ShouldTint = true;
                    string[] rgb = command.Value.Split(',');
                    // Value is "r,g,b" with each part from 0 to 255, as in "64,64,96"; byte.Parse
                    // throws for values outside that range.
                    TintColor = new CCColor3B(byte.Parse(rgb[0]), byte.Parse(rgb[1]), byte.Parse(rgb[2]));
                    break;
			}
			// Unknown command names are ignored.
			return false;
		}

		public override void Cleanup()
		{
			base.Cleanup();
            // Emptying each cell list and then the map drops the layer's references to its tile
            // sprites.
            foreach (List<CNSprite> tiles in Tiles.Values)
            {
                tiles.Clear();
            }
			Tiles.Clear();
		}
	}
}
