using System;
using System.Xml;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFGraphic 的摘要说明。
	/// </summary>
	[Serializable()]
	public class WFGraphic : Coordinate
	{
		/// <summary>
		/// 图形
		/// </summary>
		private byte[] m_Image;

		/// <summary>
		/// 构建图形的形状集合
		/// </summary>
		private System.Collections.ArrayList m_Shapes	= new System.Collections.ArrayList();

		public WFGraphic()
		{
		}

		/// <summary>
		/// 增加一个构成图形的形状
		/// </summary>
		/// <param name="shape"></param>
		public void Add(Coordinate shape)
		{
			// Shapes are held by reference; Calculate works on copies of them.
			this.m_Shapes.Add(shape);
		}


		/// <summary>
		/// 反序列化函数
		/// </summary>
		/// <paramname="node"></param>
		public override void XmlDeserialize(XmlNode node)
		{
			base.XmlDeserialize(node);
			foreach(XmlNode p in node.ChildNodes)
			{
				if(p.Name=="Shapes")
				{
					foreach(XmlNode n in p.ChildNodes)
					{
						if(n.Name=="Shape")
						{
							Coordinate shape	= new Coordinate();
							shape.XmlDeserialize(n);
							// Shapes are appended to the existing list and it is not cleared, so
							// loading twice into one instance duplicates the shapes.
							this.m_Shapes.Add(shape);
						}
					}
				}
				else if(p.Name=="Image")
				{
					this.Image	= ConvertActor.FromHex(p.InnerText);
				}
			}

		}

		/// <summary>
		/// 序列化函数
		/// </summary>
		/// <paramname="Writer"></param>
		public override void XmlSerialize(XmlTextWriter Writer)
		{
			base.XmlSerialize(Writer);
			// Empty shape lists and empty images are left out of the output; loading then leaves
			// those fields as they were.
			if(this.m_Shapes.Count>0)
			{
				Writer.WriteStartElement("Shapes");
				foreach(Coordinate shape in this.m_Shapes)
				{
					Writer.WriteStartElement("Shape");
					shape.XmlSerialize(Writer);
					Writer.WriteEndElement();
				}
				Writer.WriteEndElement();
			}
			if(this.m_Image!=null && this.m_Image.Length>0)
			{
				Writer.WriteStartElement("Image");
				// Written as BinHex (two hex characters per byte), which is the form FromHex reads
				// back.
				Writer.WriteBinHex(this.m_Image, 0, this.m_Image.Length);
				Writer.WriteEndElement();
			}
		}
		
		#region 属性
		/// <summary>
		/// 获取或设置图形
		/// </summary>
		public byte[] Image
		{
			get
			{
				return this.m_Image;
			}
			set
			{
				this.m_Image	= value;
			}
		}

		/// <summary>
		/// 获取或设置构成图形的形状
		/// </summary>
		public Coordinate[] Shapes
		{
			get
			{
				Coordinate[] shapes	= new Coordinate[this.m_Shapes.Count];
				this.m_Shapes.CopyTo(shapes,0);
				// Only the array is new; the Coordinate objects inside are the ones stored in the
				// list.
				return shapes;
			}
			set
			{
				this.m_Shapes	= new System.Collections.ArrayList(value);
			}
		}

		/// <summary>
		/// 计算各形状在指定区域的绘制坐标
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <returns></returns>
		public Coordinate[] Calculate(int width,int height)
		{
			Coordinate[] shapes	= this.Shapes;
			for(int i=0;i<shapes.Length;i++)
			{
				Coordinate stored	= shapes[i];
				shapes[i]	= new Coordinate(stored.Name,stored.Left,stored.Right,stored.Top,stored.Bottom);
				shapes[i].ID	= stored.ID;
			}

			// Scales map the graphic's extent onto the target area. For example, Left=0, Right=200
			// and width 100 give scaleX 0.5. Zero width or height yields Infinity or NaN, not an
			// exception.
			double scaleX	= width	/(this.Right-this.Left);
			double scaleY	= height	/(this.Top-this.Bottom);
			double x,y;
			foreach(Coordinate shape in shapes)
			{
				x	= (shape.Right-shape.Left)*scaleX;
				y	= (shape.Top-shape.Bottom)*scaleY;
				shape.Left	= scaleX*(shape.Left-this.Left);
				// The Y axis is flipped, so the drawing origin is at the top. Only the copies
				// change, so the stored shapes keep their geometry and each call gives the same.
				shape.Top	= height	- (shape.Top-this.Bottom)*scaleY;
				shape.Right	= shape.Left + x;
				shape.Bottom	= shape.Top+y;
			}
			return shapes;
		}

		/// <summary>
		/// 获取或设置图形具体的Xml
		/// </summary>
		protected string GraphicXml
		{
			get
			{
				return XmlSerializeActor.SerializeToXml(this,"WFGraphic");
			}
			set
			{
				// A null or empty string is ignored and leaves the current state unchanged.
				if(string.IsNullOrEmpty(value))
				{
					return;
				}
				else
				{
					XmlSerializeActor.DeserializeFromXml(this,value);
				}
			}
		}

		#endregion	
	}
}
