/*
 * Draws a one-pixel black diagonal across a PictureBox so that it shows as a line. Each method
 * makes a bitmap the size of the control, fills it with blue, draws the diagonal, makes the blue
 * transparent and sets the bitmap as Image. With the BackColor set to transparent, only the line
 * covers what lies behind the control.
 */
using System.Drawing;

namespace System.Windows.Forms
{
	/// <summary>
	/// PictureBoxで擬似線描画を行うための機能を提供します。
	/// </summary>
	public class PictureBoxLine : PictureBox
	{		
		/// <summary>
		/// 「/」を、pictureboxの上から下に向けて描画します。
		/// </summary>
		public void LineSlash()
		{
			//BackColorの透明化
			this.BackColor = System.Drawing.Color.Transparent;  
          
			//描画領域を生成
			System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(this.Size.Width,this.Size.Height);
         
			//グラフィック領域を生成
			System.Drawing.Graphics gp = System.Drawing.Graphics.FromImage(bmp);
         
			//ペン領域を生成
			System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Brushes.Black, 1);
         
			//不定形の矩形を四角形で塗る
			gp.FillRectangle(Brushes.Blue, gp.VisibleClipBounds);
         
			//右上から左下に線を描く
			gp.DrawLine(p, this.Size.Width, 0, 0, this.Size.Height);
         
			//オブジェクト廃棄
			p.Dispose();
			gp.Dispose();
          
			//青を透過色に設定
			bmp.MakeTransparent(Color.Blue);
          
			//表示を更新
			this.Image = bmp;
		}
		
		/// <summary>
		/// 「\」を、pictureboxの上から下に向けて描画します。
		/// </summary>
		public void LineBackSlash()
		{			
			//BackColorの透明化
			this.BackColor = System.Drawing.Color.Transparent;
			Bitmap bmp = new Bitmap(this.Size.Width, this.Size.Height);
			Graphics gp = Graphics.FromImage(bmp);
			Pen p = new System.Drawing.Pen(Brushes.Black,1.0F);
			gp.FillRectangle(Brushes.Blue,gp.VisibleClipBounds);// 不定形の矩形を四角形で塗る（イメージの4隅を透過色にするため）

           // From the bottom-right corner to the top-left corner, which gives "\", while LineSlash
           // runs from top-right to bottom-left.
           gp.DrawLine(p, this.Size.Width, this.Size.Height, 0, 0);
			
			// 使用リソースの開放
			p.Dispose();
			gp.Dispose();
           
			// Must come after the drawing: only pixels that are still blue become transparent, and
			// the black line stays.
			bmp.MakeTransparent(Color.Blue);// 指定の色を透過色に設定
			this.Image = bmp;		// 表示を更新
		}
	}
}
