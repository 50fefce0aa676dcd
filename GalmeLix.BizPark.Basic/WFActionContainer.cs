#region References
using System;
using System.IO;
using System.Xml;
#endregion

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFActionContainer is used on the designtime.
	/// </summary>
	[Serializable]
	public sealed class WFActionContainer : IXmlSerializable
	{
		/// <summary>
		/// The name of the action container
		/// </summary>
		private string m_Name;

		/// <summary>
		/// The instance that performs the action
		/// </summary>
		private IWFAction m_Action;

		/// <summary>
		/// The assembly name
		/// </summary>
		private string m_AssemblyName;

		/// <summary>
		/// The class name
		/// </summary>
		private string m_ClassName;

		/// <summary>
		/// Full name of the assembly
		/// </summary>
		private string m_AssemblyFullName;
		
		/// <summary>
		/// Initializes a new instance of the WFActionContainer
		/// class.
		/// </summary>
		public WFActionContainer()
		{
			// A fresh GUID gives every container a distinct default name.
			this.m_Name = IDActor.GetGuid();
		}

		/// <summary>
		/// Initializes a new instance of the WFActionContainer class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="assemblyFullName">Full name of the assembly.</param>
		/// <param name="className">The class name.</param>
		public WFActionContainer(string name,
			string assemblyFullName, 
			string className)
		{
			m_Name = name;
			m_AssemblyFullName = assemblyFullName;
			m_ClassName = className;
		}

		/// <summary>
		/// Xmls the deserialize.
		/// </summary>
		/// <param name="node">The node.</param>
		public void XmlDeserialize(XmlNode node)
		{
			// Load the container's own attributes
			XmlSerializeActor.XmlDeserializeAttr(this, node);

			// Load the action's attributes.
			foreach (XmlNode childNode in node.ChildNodes)
			{
				// Action attributes are applied to the Action property, which first loads the
				// assembly and builds the instance; if that fails, the null action is passed to
				// the attribute reader.
				if (string.Compare(childNode.Name, ResourceStrings.ActionElement, true) == 0)
				{					
					XmlSerializeActor.XmlDeserializeAttr(this.Action, childNode);
				}
			}
		}

		/// <summary>
		/// Xmls the serialize.
		/// </summary>
		/// <param name="Writer">The writer.</param>
		public void XmlSerialize(XmlTextWriter Writer)
		{
			// Serilize its own attributes.
			XmlSerializeActor.XmlSerializeAttr(this, Writer);

			// Serilize the action's attributes.
			if (this.Action != null)
			{
				// Nothing is written when no action could be created, so a saved container may
				// hold no action element.
				Writer.WriteStartElement(ResourceStrings.ActionElement);
				XmlSerializeActor.XmlSerializeAttr(m_Action, Writer);
				Writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Gets or sets name of the action container.
		/// </summary>
		/// <value> 
		/// The name of the action container.
		/// </value>
		public string Name
		{
			get
			{
				return m_Name;
			}

			set
			{
				m_Name = value;
			}
		}

		/// <summary>
		/// Gets or sets name of the assembly
		/// </summary>
		/// <value>string</value>
		public string AssemblyName
		{
			get
			{
				return m_AssemblyName;
			}

			set
			{
				m_AssemblyName = value;
			}
		}

		/// <summary>
		/// Gets or sets the type name.
		/// </summary>
		/// <value>
		/// The type name.
		/// </value>
		public string ClassName
		{
			get
			{
				return m_ClassName;
			}

			set
			{
				m_ClassName = value;
			}
		}

		/// <summary>
		/// Gets or sets full name of the assembly.
		/// </summary>
		/// <value>
		/// Full name of the assembly.
		/// </value>
		public string AssemblyFullName
		{
			get
			{
				return m_AssemblyFullName;
			}

			set
			{
				m_AssemblyFullName = value;
			}
		}

		/// <summary>
		/// Gets instance that performs the action.
		/// </summary>
		/// <value> 
		/// The instance that performs the action.
		/// </value>
		public IWFAction Action
		{
			get
			{
				if (m_Action == null)
				{
					System.Reflection.Assembly assembly = null;
					try
					{
						// With no full name, the action comes from a file under the application
						// path; a set full name takes precedence over AssemblyName.
						if (string.IsNullOrEmpty(m_AssemblyFullName))
						{
							string basePath = Path.GetFullPath(WFConfiguration.Instance.ApplicationPath +
								ResourceStrings.PathSeparator);
							string fullPath = WFConfiguration.Instance.ApplicationPath +
								ResourceStrings.PathSeparator + m_AssemblyName;
							// The resolved path must stay inside the application folder. For
							// example, an AssemblyName of "..\x.dll" resolves outside it and is
							// refused.
							if (!Path.GetFullPath(fullPath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
							{
								throw new Exception(ResourceStrings.ActionCreateFailedPrefix + m_ClassName + ResourceStrings.ActionCreateFailedSuffix);
							}
							assembly = AssemblyWatcher.Instance.LoadAssembly(fullPath);
						}
						else
						{
							if (!AssemblyWatcher.Instance.Assemblies.TryGetValue(m_AssemblyFullName, out assembly))
							{
								assembly = System.Reflection.Assembly.Load(m_AssemblyFullName);
							}
						}

						if (assembly != null)
						{
							// The class name is matched case-sensitively here, unlike in
							// ActivityFactory, and a missing type gives null rather than throwing.
							Type actionType = assembly.GetType(m_ClassName);
							if (actionType != null && typeof(IWFAction).IsAssignableFrom(actionType))
							{
								m_Action = Activator.CreateInstance(actionType) as IWFAction;
							}
						}

						// Every failure path comes here and is logged; the getter returns null and
						// tries again on the next access.
						if (m_Action == null)
						{
							throw new Exception(ResourceStrings.ActionCreateFailedPrefix + m_ClassName + ResourceStrings.ActionCreateFailedSuffix);
						}
					}
					catch (Exception ex)
					{
						Logger.Write(ex);
					}
				}

				return m_Action;
			}
		}
	}
}
