/*
 * Builds side-scrolling background rows, each made of sprites that show one column-wide slice of a
 * sprite frame. The frame is treated as MyTextureColumnCount slices. Update moves every row by the
 * scroll change times that row's ScrollRatio. It drops columns that pass an edge and adds the next
 * slice on the exposed side, cycling slice numbers so the texture repeats. Rows keep their columns
 * in left-to-right order, which Update relies on when it adds new ones.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Cocos2D;
using CocosDenshion;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

#endregion

namespace SyteVik
{
	public class CNParallaxColumn : CCSprite
	{
		/// <summary>
		/// Index of the texture slice this sprite shows, from 0 to MyTextureColumnCount - 1.
		/// </summary>
		public int				ColumnNo{get;set;}
		public CNParallaxColumn(CCTexture2D texture, CCRect rect) : base(texture, rect)
		{
		}
	}
	public class CNParallaxRow : IDisposable
	{
		private List<CNParallaxColumn> PItems;
		/// <summary>
		/// Ordered left to right; Update inserts at the front or appends to keep this order.
		/// </summary>
		public List<CNParallaxColumn>	Items{get{return PItems;}}
		public float 					ScrollRatio{get;set;}
		public int 						ColumnCount{get;set;}
		public CCSpriteFrame 			SpriteFrame{get;set;}
		public float 					Scale{get;set;}
		public float 					PositionY{get;set;}
		public int						ZIndex{get;set;}
		public byte						Opacity{get;set;}
		public CNParallaxRow()
		{
			PItems = new List<CNParallaxColumn>();
			ScrollRatio = 1.0f;
			ColumnCount = 4;
			Scale = 1.0f;
			PositionY = 0.0f;
			ZIndex = 0;
			Opacity = 255;
		}
		#region IDisposable implementation
		public void Dispose()
		{
			// Only empties the list; the sprites stay children of the parallax layer.
			Items.Clear();
		}
		#endregion
	}
	public class CNParallaxScroller : IDisposable
	{
		private float					MyParallaxStartX;
		private List<CNParallaxRow> 	MyParallaxRows = new List<CNParallaxRow>();
		private CCNode					MyParallaxLayer;
		private int						MyParallaxColumnCount = 4;
		private int						MyParallaxColumnWidth = 120;
		/// <summary>
		/// The frame is cut into this many slices; column numbers wrap 0, 1, 2, 3, 0, and so on.
		/// </summary>
		private	int 					MyTextureColumnCount = 4;
		
		public CNParallaxScroller(CCNode parallaxLayer, float startX = 0.0f, int columnWidth = 120, int columnCount = 4)
		{
			MyParallaxLayer = parallaxLayer;
			MyParallaxStartX = startX;
			MyParallaxColumnWidth = columnWidth;
			MyParallaxColumnCount = columnCount;
		}
		public void AddParallaxRow(string frameName, int yPosition, float scrollRatio, float scale, int zIndex, byte opacity = 255)
		{
			CCSpriteFrame frame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(frameName);
			CNParallaxRow row = new CNParallaxRow();
			
			row.SpriteFrame = frame;
			row.ScrollRatio = scrollRatio;
			row.Scale = scale;
			row.PositionY = yPosition;
			row.ZIndex = zIndex;
			row.Opacity = opacity;
			
			// Builds columnCount + 1 sprites, one more than needed, so the screen stays covered
			// while scrolling. With width 120, count 4 and startX 0, they sit at x = 0, 120, ...
			// 480, and the fifth uses slice 4 % 4 = 0.
			for(int i=0;i<=MyParallaxColumnCount;i++)
			{
				int columnNo = i % MyTextureColumnCount;
				// The source width is columnWidth / scale, so the scaled sprite spans exactly
				// columnWidth; for example, at scale 2, 60 texels are drawn as 120 points.
				CNParallaxColumn sprite = new CNParallaxColumn(frame.Texture, new CCRect(MyParallaxColumnWidth/scale * columnNo + frame.Rect.Origin.X, frame.Rect.Origin.Y, MyParallaxColumnWidth/scale, frame.Rect.Size.Height));
				sprite.AnchorPoint = CCPoint.Zero;
				sprite.Scale = scale;
				sprite.ColumnNo = columnNo;
				sprite.Position = new CCPoint(MyParallaxStartX + (MyParallaxColumnWidth * i), yPosition);
				sprite.IsAntialiased = false;
				sprite.Opacity = opacity;
				// Partly transparent rows switch to non-premultiplied blending.
				if (opacity < 255)
				{
					sprite.BlendFunc = CCBlendFunc.NonPremultiplied;
				}
				else
				{
					sprite.BlendFunc = CCBlendFunc.AlphaBlend;
				}
				MyParallaxLayer.AddChild(sprite, row.ZIndex);
				row.Items.Add(sprite);
			}
			MyParallaxRows.Add(row);
		}
		public void Update(float positionChange)
		{	
			// A zero change would leave nothing to move or fill.
			if(positionChange == 0.0f)
				return;
			
			foreach(CNParallaxRow row in MyParallaxRows)
			{
				float currentChange = positionChange * row.ScrollRatio;
				int lastColumnNo = -1;
				float lastPositionX = -1.0f;
				if(positionChange > 0.0f)
				{
					// Moving right, the loop runs right to left, so removing item i does not shift
					// the items still to visit. It ends holding the leftmost remaining column.
					for(int i=row.Items.Count - 1;i >= 0;i--)
					{
						CNParallaxColumn item = row.Items[i];
						item.Position = new CCPoint(item.PositionX + currentChange, item.PositionY);
						if(item.Position.X > General.ScreenSize.Width)
						{
							row.Items.Remove(item);
							MyParallaxLayer.RemoveChild(item, true);
						}
						else
						{
							lastColumnNo = item.ColumnNo;
							lastPositionX = item.PositionX;
						}
					}
				}
				else
				{
					for(int i=0;i<row.Items.Count;i++)
					{
						CNParallaxColumn item = row.Items[i];
						item.Position = new CCPoint(item.PositionX + currentChange, item.PositionY);
						// Moving left, a column is dropped once its right edge passes
						// MyParallaxStartX, and lastPositionX becomes the right edge of the
						// rightmost survivor.
						if(item.Position.X + MyParallaxColumnWidth < MyParallaxStartX)
						{
							row.Items.Remove(item);
							MyParallaxLayer.RemoveChild(item, true);
							i--;
						}
						else
						{
							lastColumnNo = item.ColumnNo;
							lastPositionX = item.PositionX + MyParallaxColumnWidth;
						}
					}
				}
				// A gap has opened if the leftmost column's left edge is past 0 when moving right,
				// or the rightmost right edge is short of the screen's right side when moving
				// left. One column is added per row per call.
				if((positionChange > 0.0f && lastPositionX > 0.0f) || (positionChange < 0.0f && lastPositionX < MyParallaxStartX + General.ScreenSize.Width))
				{
					int columnNo;
					if(positionChange > 0.0f)
					{
						columnNo = lastColumnNo - 1;
						// Steps back through the slices, wrapping 0 to 3.
						if(columnNo < 0)
							columnNo = MyTextureColumnCount - 1;
					}
					else
					{
						// Steps forward, wrapping 3 to 0.
						columnNo = (lastColumnNo + 1) % MyTextureColumnCount;
					}
					CNParallaxColumn sprite = new CNParallaxColumn(row.SpriteFrame.Texture, new CCRect(MyParallaxColumnWidth/row.Scale * columnNo + row.SpriteFrame.Rect.Origin.X, row.SpriteFrame.Rect.Origin.Y, MyParallaxColumnWidth/row.Scale, row.SpriteFrame.Rect.Size.Height));
					sprite.AnchorPoint = CCPoint.Zero;
					sprite.Scale = row.Scale;
					sprite.ColumnNo = columnNo;
					sprite.Opacity = row.Opacity;
					if (row.Opacity < 255)
					{
						sprite.BlendFunc = CCBlendFunc.NonPremultiplied;
					}
					else
					{
						sprite.BlendFunc = CCBlendFunc.AlphaBlend;
					}
					// Moving right, the new column ends at the old leftmost left edge; for
					// example, an edge at 30 puts it at -90.
					if(positionChange > 0.0f)
						sprite.Position = new CCPoint(lastPositionX - MyParallaxColumnWidth, row.PositionY);
					else
						sprite.Position = new CCPoint(lastPositionX, row.PositionY);
					MyParallaxLayer.AddChild(sprite, row.ZIndex);
					if(positionChange > 0.0f)
						row.Items.Insert(0, sprite);
					else
						row.Items.Add(sprite);
				}
			}
		}
		#region IDisposable implementation
		/// <summary>
		/// Disposes every row, then forgets them.
		/// </summary>
		public void Dispose()
		{
			foreach(CNParallaxRow row in MyParallaxRows)
			{
				row.Dispose();
			}
			MyParallaxRows.Clear();
		}
		#endregion
	}
}
