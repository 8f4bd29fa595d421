/*
 * Maps objects to and from XML through reflection. ItemType wraps one instance and builds a
 * two-way table between member names and the names given by MappingTo attributes, then reads,
 * writes, types and formats members through that table. The attribute classes mark how types and
 * members map: renamed, written as a node, left out, keyed, arrays named, or a collection's item
 * type. XmlItemCollection reads a node by setting its own members from the node's attributes and
 * building one item per child element, and writes a start tag holding its persistent members, each
 * item's XML and a closing tag. Values that are not simple storable types travel as "Object:" plus
 * comma-separated BinaryFormatter bytes, and on reading they are decoded through an
 * ExpectedTypeBinder built from the target member's type.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Runtime.Serialization;

namespace BraraTia.XmlObjects
{
	#region class ItemType
	/// <summary>
	/// Holds one target object and its runtime type; every name-based read, write and type lookup
	/// goes through MappingDictionary, which the constructor builds once.
	/// </summary>
	public class ItemType
	{
		private object o;
		private System.Type type;
		/// <summary>
		/// Keys are member names and mapped names. For a property Title marked [MappingTo("name")]
		/// it holds Title-&gt;name and name-&gt;Title, so SetValue("name", v) resolves to the
		/// property Title.
		/// </summary>
		private Hashtable MappingDictionary;
		public ItemType(object o)
		{
			this.o  = o;
			type = o.GetType();
			SetMappingDictionary();
		}


		private void SetMappingDictionary()
		{			
			MappingDictionary = new Hashtable();
			// GetMembers() returns public members only, so non-public fields and properties are
			// never mapped.
			MemberInfo[] MBs = type.GetMembers();
			for(int i=0;i<MBs.Length;i++)
			{
				if((MBs[i].MemberType == MemberTypes.Field || MBs[i].MemberType == MemberTypes.Property) )
				{
					// "Item" is the name C# gives indexers, so indexers stay out of the table.
					if(MBs[i].Name != "Item")
					{
						// A member's own MappingTo wins; only when it has none does the
						// class-level MappingTo of the member's type apply.
						object [] attrObjs = MBs[i].GetCustomAttributes(typeof(MappingToAttribute),true);
						if(attrObjs == null || attrObjs.Length == 0)
						{
							System.Type propType;
							if(MBs[i] is FieldInfo)
							{
								FieldInfo fi = MBs[i] as FieldInfo;
								propType = fi.FieldType;
							}
							else
							{
								PropertyInfo pi = MBs[i] as PropertyInfo;
								propType = pi.PropertyType;
							}

							attrObjs = propType.GetCustomAttributes(typeof(MappingToAttribute),true);
						}

						if(attrObjs == null || attrObjs.Length == 0)
						{
							// If a reverse entry added earlier already uses this member's name as
							// its key, Hashtable.Add throws ArgumentException.
							MappingDictionary.Add(MBs[i].Name,MBs[i].Name);
						}
						else
						{
							MappingToAttribute mappingToAttr = (MappingToAttribute)attrObjs[0];
							MappingDictionary.Add(MBs[i].Name,mappingToAttr.MappingTo);
							
							// The reverse entry is added only when the names differ and the mapped
							// name is still free, so the first member that claims a mapped name
							// keeps it.
							if(MBs[i].Name != mappingToAttr.MappingTo && !MappingDictionary.ContainsKey(mappingToAttr.MappingTo))
								MappingDictionary.Add(mappingToAttr.MappingTo,MBs[i].Name);

						}
					}
				}
			}

		}		

		/// <summary>
		/// Node name of the wrapped object's class: its MappingTo value, or the class name when it
		/// has none.
		/// </summary>
		public string GetMappingName()
		{
			return GetMappingName(type);
		}

		/// <summary>
		/// Names not in the table come back unchanged.
		/// </summary>
		public string GetMappingName(string MemberName)
		{
			if(MappingDictionary.ContainsKey(MemberName))
				return MappingDictionary[MemberName].ToString();

			return MemberName;
		}

		public static string GetMappingName(Type type)
		{
			object [] attrObjs = type.GetCustomAttributes(typeof(MappingToAttribute),true);
			if(attrObjs != null && attrObjs.Length > 0 )
			{
				return ((MappingToAttribute)attrObjs[0]).MappingTo;
			}			
			return type.Name;
		}

		/// <summary>
		/// Returns false when the name is unknown or the table points to no public property or
		/// field. Enum, Guid and TimeSpan strings are converted first because Convert.ChangeType
		/// cannot parse them from a string.
		/// </summary>
		public bool SetValue(string Name,object Value)
		{
			if(!MappingDictionary.ContainsKey(Name))
				return false;

            Name  = MappingDictionary[Name].ToString();

			PropertyInfo pi = type.GetProperty(Name);
			if(pi!=null)
			{
				if(pi.PropertyType.IsEnum && Value is string)
				{
					// Enum.Parse takes a name such as "Red" or a numeric string, and throws
					// ArgumentException for an unknown name.
					Value = Enum.Parse(pi.PropertyType,Value.ToString());
				}
				else if((pi.PropertyType == typeof(Guid) || pi.PropertyType == typeof(TimeSpan)) && Value is string)
				{
					Value = System.ComponentModel.TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromInvariantString(Value.ToString());
				}

				// Convert.ChangeType parses strings with the current culture. It returns a decoded
				// object unchanged when it is already of the member's type, and throws when a
				// string does not parse, for example "abc" into an int.
				pi.SetValue(o,Convert.ChangeType(Value,pi.PropertyType),null);
				return true;
			}

			FieldInfo fi = type.GetField(Name);
			if(fi!=null)
			{
				if(fi.FieldType.IsEnum && Value is string)
				{
					Value = Enum.Parse(fi.FieldType,Value.ToString());
				}
				else if((fi.FieldType == typeof(Guid) || fi.FieldType == typeof(TimeSpan)) && Value is string)
				{
					Value = System.ComponentModel.TypeDescriptor.GetConverter(fi.FieldType).ConvertFromInvariantString(Value.ToString());
				}

			    fi.SetValue(o,Convert.ChangeType(Value,fi.FieldType));
				return true;

			}
			return false;
		}

		/// <summary>
		/// Returns null both for unknown names and for members whose value is null.
		/// </summary>
		public object GetValue(string Name)
		{
			if(!MappingDictionary.ContainsKey(Name))
				return null;

            Name  = MappingDictionary[Name].ToString();

			PropertyInfo pi = type.GetProperty(Name);
			if(pi!=null)
			{
				return pi.GetValue(o,null);
			}

			FieldInfo fi = type.GetField(Name);
			if(fi!=null)
			{
				return fi.GetValue(o);
			}

			return null;
		}

		public object GetValue(PropertyInfo pi)
		{
			return pi.GetValue(o,null);
		}

		public object GetValue(FieldInfo fi)
		{
			return fi.GetValue(o);
		}

		/// <summary>
		/// Formats a member for XML. With [ArrayPropertyName("v")], an int[] {1,2} becomes
		/// "&lt;v&gt;1&lt;/v&gt;&lt;v&gt;2&lt;/v&gt;". Booleans skip escaping, and all other values
		/// go through GetSerializeValue and EscapeXml.
		/// </summary>
		public object GetValueEx(MemberInfo mi)
		{
			object val = (mi is PropertyInfo) ? GetValue((PropertyInfo)mi) : GetValue((FieldInfo)mi);
			if(val == null) return val;

			System.Type t = val.GetType();
			if(t.IsArray)
			{
				ArrayPropertyNameAttribute attr = GetArrayPropertyNameAttribute(mi);
				if(attr != null)
				{
					Array arr = (Array)val;
					StringBuilder sb = new StringBuilder();

					for(int i=0;i<arr.Length;i++)
					{
						// Each element is escaped separately while the tags are not, and a null
						// element throws NullReferenceException at ToString.
						sb.AppendFormat("<{0}>{1}</{0}>",attr.Name,SerializeHelper.EscapeXml(arr.GetValue(i).ToString()));
					}

					return sb.ToString();
				}
			}
			else if(IsBooleanType(t))
			{
				// bool.ToString gives "True"/"False"; the flag turns these into "true"/"false".
				if(XmlMappingBehavior.BoolValueLowerCase)
					return val.ToString().ToLower();
				else
					return val.ToString();
			}

			val = SerializeHelper.GetSerializeValue(val);
			// Null here means the value was neither storable nor serializable, and
			// GetItemAttributes then leaves the attribute out.
			return (val == null) ? null : SerializeHelper.EscapeXml(val.ToString());
		}

		/// <summary>
		/// Overload of GetType that takes a name. For an unknown name it returns null, and an
		/// ExpectedTypeBinder built from null allows no type at all.
		/// </summary>
		public System.Type GetType(string Name)
		{
			if(!MappingDictionary.ContainsKey(Name))
				return null;

            Name  = MappingDictionary[Name].ToString();

			PropertyInfo pi = type.GetProperty(Name);
			if(pi!=null)
			{
				return pi.PropertyType;
			}

			FieldInfo fi = type.GetField(Name);
			if(fi!=null)
			{
				return fi.FieldType;
			}

			return null;
		}


		public bool IsDirectCollection()
		{
			return IsDirectCollection(type);
		}

		/// <summary>
		/// True when the type carries CollectionNodeNameAttribute, inherited ones included.
		/// </summary>
		public bool IsDirectCollection(System.Type type)
		{
			object [] attrObjs = type.GetCustomAttributes(typeof(CollectionNodeNameAttribute),true);
			return (attrObjs != null && attrObjs.Length > 0);
		}

		/// <summary>
		/// Matches only members whose type's direct base is XmlItemCollection and whose
		/// CollectionNodeName equals Name. On a match Name is rewritten to the member name, so
		/// "books" could become "BookList". Otherwise it returns null and leaves Name unchanged.
		/// </summary>
		public System.Type GetCollectionType(ref string Name)
		{
			MemberInfo[] MBs = type.GetMembers();
			for(int i=0;i<MBs.Length;i++)
			{
				if(MBs[i].MemberType == MemberTypes.Field || MBs[i].MemberType == MemberTypes.Property)
				{
					System.Type t;
					if(MBs[i].MemberType == MemberTypes.Field)
					{
						t = (MBs[i] as FieldInfo).FieldType;
					}
					else
					{
						t = (MBs[i] as PropertyInfo).PropertyType;
					}

					if(t.BaseType == typeof(XmlItemCollection))
					{
						object [] attrObjs = t.GetCustomAttributes(typeof(CollectionNodeNameAttribute),true);
						if(attrObjs != null && attrObjs.Length > 0)
						{
							CollectionNodeNameAttribute attr = (CollectionNodeNameAttribute)attrObjs[0];
							if(attr.CollectionNodeName == Name)
							{
								Name = MBs[i].Name;
								return t;
							}
						}
					}
				}
			}

			return null;
		}

		#region GetPersistentProperties,GetPersistentFields
		/// <summary>
		/// Keeps public properties that can both be read and written and lack NonPersistent.
		/// Indexers are not removed here, so callers check GetIndexParameters.
		/// </summary>
		public PropertyInfo[] GetPersistentProperties()
		{
			PropertyInfo [] properties = type.GetProperties();
			ArrayList al = new ArrayList();
			for(int i=0;i<properties.Length;i++)
			{
				if(properties[i].CanRead && properties[i].CanWrite)
				{
					object[] attrs = properties[i].GetCustomAttributes(NonPersistentAttribute.AttributeType,true);
					if(attrs == null || attrs.Length == 0) // is not NonPersistentAttribute 
					{
						al.Add(properties[i]);
					}
				}
			}
			PropertyInfo[] pis = (PropertyInfo[])al.ToArray(typeof(PropertyInfo));
			return pis;
		}

		public FieldInfo[] GetPersistentFields()
		{
			// GetFields() without flags returns public static fields as well as instance ones, so
			// those are persisted too unless marked NonPersistent.
			FieldInfo[] fields = type.GetFields();
			ArrayList al = new ArrayList();
			for(int i=0;i<fields.Length;i++)
			{
				object[] attrs = fields[i].GetCustomAttributes(NonPersistentAttribute.AttributeType,true);
				if(attrs == null || attrs.Length == 0) // is not NonPersistentAttribute 
				{
					al.Add(fields[i]);
				}
			}
			FieldInfo[] fis = (FieldInfo[])al.ToArray(typeof(FieldInfo));
			return fis;
		}
		
		public FieldInfo[] GetXmlItemFields()
		{
			FieldInfo[] fis = GetPersistentFields();
			
			ArrayList al = new ArrayList();

			for(int i=0;i<fis.Length;i++)
			{
				// Only fields whose direct base is XmlItem match; a class two levels below XmlItem
				// does not.
				if(fis[i].FieldType.BaseType == typeof(XmlItem))
				{
					al.Add(fis[i]);
				}
			}

			fis = (FieldInfo[])al.ToArray(typeof(FieldInfo));

			return fis;

		}

		public PropertyInfo[] GetXmlItemProperties()
		{
			PropertyInfo[] fis = GetPersistentProperties();
			
			ArrayList al = new ArrayList();

			for(int i=0;i<fis.Length;i++)
			{
				if(fis[i].PropertyType.BaseType == typeof(XmlItem))
				{
					al.Add(fis[i]);
				}
			}

			fis = (PropertyInfo[])al.ToArray(typeof(PropertyInfo));

			return fis;

		}
		#endregion

		/// <summary>
		/// Returns the first KeyAttribute on the class, inherited ones included, or null.
		/// </summary>
		public KeyAttribute GetKeyAttribute()
		{
			KeyAttribute attr = null;
			object[] classAttrs = type.GetCustomAttributes(true);
			for(int i=0;i<classAttrs.Length;i++)
			{
				if(classAttrs[i] is KeyAttribute)
				{
					attr = (KeyAttribute)classAttrs[i];
					break;
				}
			}
			return attr;
		}

		public XmlItemTypeAttribute GetXmlItemTypeAttribute(System.Type t)
		{
			XmlItemTypeAttribute attr = null;
			object[] attrs = t.GetCustomAttributes(true);
			for(int i=0;i<attrs.Length;i++)
			{
				if(attrs[i] is XmlItemTypeAttribute)
				{
					attr = (XmlItemTypeAttribute)attrs[i];
					break;
				}
			}
			return attr;
		}


		public ArrayPropertyNameAttribute GetArrayPropertyNameAttribute(MemberInfo mi)
		{
			ArrayPropertyNameAttribute attr = null;
			object[] attrs = mi.GetCustomAttributes(true);
			for(int i=0;i<attrs.Length;i++)
			{
				if(attrs[i] is ArrayPropertyNameAttribute)
				{
					attr = (ArrayPropertyNameAttribute)attrs[i];
					break;
				}
			}
			return attr;
		}


		/// <summary>
		/// False when the attribute is absent; [MappingAsNode] gives true and
		/// [MappingAsNode(false)] gives false.
		/// </summary>
		public bool IsMappingAsNode(MemberInfo mi)
		{
			object[] attrs = mi.GetCustomAttributes(true);
			for(int i=0;i<attrs.Length;i++)
			{
				if(attrs[i] is MappingAsNodeAttribute)
				{
					MappingAsNodeAttribute attr = (MappingAsNodeAttribute)attrs[i];
					return attr.MappingToNode;
				}
			}
			return false;
		}


		public NonPersistentAttribute GetNonPersistentAttribute(System.Type t)
		{
			NonPersistentAttribute attr = null;
			object[] attrs = t.GetCustomAttributes(true);
			for(int i=0;i<attrs.Length;i++)
			{
				if(attrs[i] is NonPersistentAttribute)
				{
					attr = (NonPersistentAttribute)attrs[i];
					break;
				}
			}
			return attr;
		}


		#region IsStorableType(System.Type type)

		/// <summary>
		/// Storable values are written with ToString. An enum's TypeCode is that of its underlying
		/// integer, so enums count as storable, are written by name and are parsed back by
		/// SetValue.
		/// </summary>
		public static bool IsStorableType(System.Type type)
		{
			switch(Type.GetTypeCode(type))
			{
				case TypeCode.Boolean:
				case TypeCode.Char:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
				case TypeCode.DateTime:
				case TypeCode.String:
				{
					return true;
				}

				// Guid and TimeSpan report TypeCode.Object, so they are checked by type; any other
				// object type is not storable.
				case TypeCode.Object:
				{
					if(type == typeof(System.Guid)) return true;
					if(type == typeof(System.TimeSpan)) return true;
					break;
				}
			}

			return false;				
		}

		#endregion

		public static bool IsBooleanType(System.Type type)
		{
			return Type.GetTypeCode(type) == TypeCode.Boolean;
		}
	}
	#endregion

    #region class KeyAttribute
    /// <summary>
    /// Names the key of a class; GetKeyAttribute returns it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,Inherited=true)]
	public sealed class KeyAttribute : System.Attribute
	{
		private string mName = "";
        public string Name
        {
            get { return mName; }
        }

        public KeyAttribute(string Name)
		{
			mName = Name;
		}

		
	}

	#endregion KeyAttribute

	#region class MappingAsNodeAttribute
	/// <summary>
	/// The parameterless form means true.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field,Inherited=true)]
	public sealed class MappingAsNodeAttribute : System.Attribute
	{
		private bool mMappingAsNode;
		public bool MappingToNode
		{
			get{ return mMappingAsNode; }
		}
		
		public MappingAsNodeAttribute()
		{
			mMappingAsNode = true;
		}

		public MappingAsNodeAttribute(bool mappingToNode)
		{
			mMappingAsNode = mappingToNode;
		}
	}
	#endregion

	#region class MappingToAttribute
	/// <summary>
	/// On a class it sets the node name. On a member it sets the XML attribute name, and on a class
	/// it also renames members whose type is that class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,Inherited=true)]
	public sealed class MappingToAttribute : System.Attribute
	{
        public string MappingTo
        {
            get { return mMappingTo; }
        }        

        private string mMappingTo = "";

        public MappingToAttribute(string mappingTo)
		{
			mMappingTo = mappingTo;
		}
		
		public static readonly Type AttributeType = typeof(BraraTia.XmlObjects.MappingToAttribute);
	}

	#endregion

    #region class CollectionNodeNameAttribute
    /// <summary>
    /// GetCollectionType matches this name against a node name to find the collection member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,Inherited=true)]
	public sealed class CollectionNodeNameAttribute : System.Attribute
	{
        public string CollectionNodeName
        {
            get { return mCollectionNodeName; }
        }        

        private string mCollectionNodeName = "";

        public CollectionNodeNameAttribute(string collectionNodeName)
		{
			mCollectionNodeName = collectionNodeName;
		}
		
	}

	#endregion CollectionNodeNameAttribute

	#region class NonPersistentAttribute
	/// <summary>
	/// GetPersistentProperties and GetPersistentFields skip members that carry this attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field,Inherited=true)]
	public sealed class NonPersistentAttribute : System.Attribute
	{
		public NonPersistentAttribute()
		{
		}
		public static readonly Type AttributeType = typeof(BraraTia.XmlObjects.NonPersistentAttribute);
	}
	#endregion

	#region class SizeAttribute
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field,Inherited=true)]
	public sealed class SizeAttribute : System.Attribute
	{
        public const int Unlimited = -1;
		public const int DefaultStringMappingFieldSize = 100;

        private int mSize = 0;
        public int Size
        {
            get{ return mSize; }
        }

		public SizeAttribute(int size)
		{
            mSize = size;
		}
	}
	#endregion

	#region class ArrayPropertyNameAttribute
	/// <summary>
	/// Element name that GetValueEx wraps around each array entry.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field,Inherited=true)]
	public sealed class ArrayPropertyNameAttribute : System.Attribute
	{
		private string mName = "";

		public string Name
		{
			get{ return mName; }
		}

		public ArrayPropertyNameAttribute(string name)
		{
			mName = name;
		}
		
	}
	#endregion

	#region class XmlItemTypeAttribute
	/// <summary>
	/// FromNode needs it on the collection class; XmlItemType must have a public parameterless
	/// constructor and be castable to XmlItem.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class,Inherited=true)]
	public class XmlItemTypeAttribute: System.Attribute
	{
        private System.Type mXmlItemType = null;
        public System.Type XmlItemType
        {
            get{ return mXmlItemType; }
        }

        public XmlItemTypeAttribute(System.Type xmlItemType)
		{
            mXmlItemType = xmlItemType;
		}
	}
	#endregion XmlItemTypeAttribute
	
	#region class SerializeHelper
	public class SerializeHelper
	{
		/// <summary>
		/// Storable values and null come back as they are, other serializable values as an
		/// "Object:" string, and anything else as null.
		/// </summary>
		public static object GetSerializeValue(object value)
		{
			if(value == null || ItemType.IsStorableType(value.GetType()) )
			{
				return value;
			}

			if(value.GetType().IsSerializable)
			{	
				return EncodeToString(value);
			}

			return null;
		}

		/// <summary>
		/// IsSerializable checks only the top type, so a non-serializable object deeper in the
		/// graph makes Serialize throw SerializationException here.
		/// </summary>
		public static byte[] EncodeToBytes(object obj)
		{
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

			MemoryStream ms = new MemoryStream(); 
			formatter.Serialize(ms, obj); 
			ms.Position = 0;
			byte[] bytes=new byte[ms.Length];
			ms.Read(bytes, 0, bytes.Length);
			ms.Close();
			return bytes;
		}
		
		/// <summary>
		/// Bytes {0,1,255} become "Object:0,1,255", roughly four characters per byte.
		/// </summary>
		public static string EncodeToString(object obj)
		{
			byte[] bytes = EncodeToBytes(obj);

			StringBuilder sb = new StringBuilder();

			sb.Append("Object:");
			for(int i=0;i<bytes.Length;i++)
			{
				if(i>0){ sb.Append(","); }
				sb.Append(bytes[i]);
			}
			return sb.ToString();
		}

		public static object DecodeToObject(byte[] bytes)
		{
			return DecodeToObject(bytes, null);
		}

		// with a binder the formatter builds only the types that it allows
		public static object DecodeToObject(byte[] bytes, SerializationBinder binder)
		{
			object obj = new object();

			// Empty input gives null. The string path never sends an empty array, because
			// "Object:" alone splits into one empty part and byte.Parse throws.
			if(bytes.Length == 0){ return null; }
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			formatter.Binder = binder;
			
			MemoryStream ms = new MemoryStream(); 
			ms.Write(bytes, 0, bytes.Length); 
			ms.Position = 0;
			obj = formatter.Deserialize(ms); 
			ms.Close();

			// Zeroes the caller's array after reading, so the bytes cannot be used again after the
			// call.
			Array.Clear(bytes,0,bytes.Length);

			return obj;
		}
		
		public static object DecodeToObject(string s)
		{
			return DecodeToObject(s, null);
		}

		public static object DecodeToObject(string s, SerializationBinder binder)
		{
			// A value without the prefix gives null.
			if(!s.StartsWith("Object:"))
				return null;

			s = s.Substring(7);//去掉"Object:"

			string[] ss = s.Split(',');

			byte[] ba = new byte[ss.Length]; 

			for(int i=0;i<ba.Length;i++)
			{
				// byte.Parse throws FormatException for a non-numeric part and OverflowException
				// for a value above 255.
				ba[i] = byte.Parse(ss[i]);
			}

			Array.Clear(ss,0,ss.Length);

			return DecodeToObject(ba, binder);
		}

		// a value as XML text, fit for an attribute or a node
		public static string EscapeXml(string s)
		{
			// SecurityElement.Escape replaces <, >, ", ' and &. CR, LF and tab become character
			// references because XML attribute-value normalization would otherwise turn them into
			// spaces.
			return System.Security.SecurityElement.Escape(s).Replace("\r", "&#13;").Replace("\n", "&#10;").Replace("\t", "&#9;");
		}

	}
    #endregion SerializeHelper

	#region class ExpectedTypeBinder
	// lets a formatter build a member's own type and the types that its serialized fields hold, and nothing else
	internal class ExpectedTypeBinder : SerializationBinder
	{
		/// <summary>
		/// Used as a set of exact types.
		/// </summary>
		private Hashtable mAllowed = new Hashtable();

		public ExpectedTypeBinder(System.Type expectedType)
		{
			Allow(expectedType);
		}

		/// <summary>
		/// Each type is recorded before recursion, so self-referencing types end the walk. For
		/// class A { B b; int n; } it allows A, B, Int32 and B's own field types. Every declared
		/// instance field up the base chain counts unless it is [NonSerialized], but the base types
		/// themselves are not added.
		/// </summary>
		private void Allow(System.Type t)
		{
			if(t == null || mAllowed.ContainsKey(t))
				return;

			mAllowed.Add(t, t);
			if(t.HasElementType)
				Allow(t.GetElementType());
			if(t.IsGenericType)
			{
				foreach(System.Type arg in t.GetGenericArguments())
					Allow(arg);
			}
			for(System.Type b = t; b != null; b = b.BaseType)
			{
				foreach(FieldInfo fi in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(!fi.IsNotSerialized)
						Allow(fi.FieldType);
				}
			}
		}

		/// <summary>
		/// The match is on the exact type, so a subclass instance held in a base-typed field is
		/// rejected. The SerializationException propagates out of DecodeToObject and FromAttribute.
		/// </summary>
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			System.Type t = System.Type.GetType(typeName + ", " + assemblyName);
			if(t == null || !mAllowed.ContainsKey(t))
				throw new SerializationException("Unexpected type " + typeName);
			return t;
		}
	}
	#endregion ExpectedTypeBinder
	
	public class XmlItemCollection : CollectionBase,IXmlObject
	{

        /// <summary>
        /// Wraps this, so reflection sees the most derived collection class.
        /// </summary>
        protected ItemType InnerItemType;
        private string mXmlFile = "";
		private string MappingTo;

        public XmlItemCollection()
        {
            InnerItemType = new ItemType(this);
            // Computed once: the class's MappingTo value or its class name, used both to find the
            // node and to write it.
            MappingTo = InnerItemType.GetMappingName();
        }

		#region Public Methods and Properties

		/// <summary>
		/// Re-declared only to carry NonPersistent; without it the read-write Capacity would be
		/// written as an attribute.
		/// </summary>
		[NonPersistent]
		public new int Capacity
		{
			get
			{
				return base.Capacity;
			}
			set
			{
				base.Capacity = value;
			}
		}

		[NonPersistent]
		public new int Count
		{
			get
			{
				return base.Count;
			}
		}

		/// <summary>
		/// InnerList bypasses the OnInsert and OnValidate hooks of CollectionBase.
		/// </summary>
		public virtual int Add(XmlItem item)
		{
			return InnerList.Add(item);
		}

		public virtual void Insert(int index, XmlItem item)
		{
			InnerList.Insert(index, item);
		}

		public virtual int IndexOf(XmlItem item)
		{
			return InnerList.IndexOf(item);
		}

        /// <summary>
        /// Compares KeyValue ignoring case and returns the first match; an empty name returns -1
        /// without scanning.
        /// </summary>
        public virtual int IndexOf(string itemName)
		{
			if(itemName == "")
			{
				return -1;
			}

			XmlItem item;
			int i;
			for(i = 0; i < Count; i++)
			{
				item = (XmlItem)InnerList[i];
                if(string.Compare(item.KeyValue, itemName, true) == 0)
				{
					break;
				}
			}
			// With no match the loop ends with i equal to Count.
			if(i >= Count)
			{
				return -1;
			}

			return i;
		}

		public virtual void Remove(XmlItem item)
		{
			InnerList.Remove(item);
		}

        /// <summary>
        /// Removes only the first matching item.
        /// </summary>
        public virtual void Remove(string itemName)
		{
            int i = IndexOf(itemName);
            if (i >= 0)
            {
                InnerList.RemoveAt(i);
            }
		}

		public virtual bool Contains(XmlItem item)
		{
			return InnerList.Contains(item);
		}

        public virtual bool Contains(string itemName)
		{
            return IndexOf(itemName) != -1;
		}

		public XmlItem GetItem(int index)
		{
			return (XmlItem)InnerList[index];
		}

		public virtual void SetItem(int index, XmlItem item)
		{
			InnerList[index] = item;
		}

		/// <summary>
		/// Load(path) sets it; NonPersistent keeps the path out of the written attributes.
		/// </summary>
		[NonPersistent]
		public string XmlFile
		{
			get{ return mXmlFile; }
			set{ mXmlFile = value; }
		}

		#endregion
		#region IXmlObject Members

		/// <summary>
		/// The parameterless Load needs XmlFile to be set first and returns false when it is empty.
		/// </summary>
		public bool Load()
		{
			if(XmlFile == ""){ return false; }
			return Load(XmlFile);
		}

		public bool Load(string xmlFile)
		{
			return Load(xmlFile,System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// A missing file returns false and leaves XmlFile alone. XmlFile is set before parsing, so
		/// it keeps the new path even if parsing fails. StreamReader lets a byte-order mark
		/// override the given encoding.
		/// </summary>
		public bool Load(string xmlFile,System.Text.Encoding encoding)
		{
			if(!File.Exists(xmlFile))
			{
				return false;
			}

			XmlFile = xmlFile;
			StreamReader sr= new StreamReader(xmlFile,encoding);
			string content = sr.ReadToEnd();
			sr.Close();
			return FromXmlString(content);
		}
				
		public virtual bool FromXmlString(string sXml)
		{
			return FromXmlString(sXml, MappingTo);
		}

		public bool FromXmlString(string sXml, string nodeName)
		{
			XmlNode node = XmlHelper.GetNode(sXml, nodeName);
			// Returns false when XmlHelper.GetNode returns no node for nodeName.
			return node != null ? FromNode(node) : false;
		}

		/// <summary>
		/// Every attribute goes through SetValue. Unknown names are ignored and the result is true
		/// even if nothing matched, while decode and conversion errors propagate.
		/// </summary>
		public bool FromAttribute(XmlNode node)
		{
			if(node == null || node.Attributes == null)
			{
				return false;
			}
			
			for(int i = 0; i < node.Attributes.Count; i++)
			{
				XmlAttribute xa = node.Attributes[i];		

				if(xa.Value.StartsWith("Object:"))
				{
					object o = SerializeHelper.DecodeToObject(xa.Value, new ExpectedTypeBinder(InnerItemType.GetType(xa.Name)));					
					InnerItemType.SetValue(xa.Name,o);
				}
				else
				{
					InnerItemType.SetValue(xa.Name,xa.Value);
				}
			}
			return true;
		}

		public bool FromNode(XmlNode node)
		{
			// Without XmlItemTypeAttribute on the runtime class it returns false before Clear, so
			// the current contents survive.
			XmlItemTypeAttribute attrType = InnerItemType.GetXmlItemTypeAttribute(this.GetType());
			if(attrType == null)
			{
				return false;	
			}

			// Loading replaces the items rather than appending to them.
			Clear();

			FromAttribute(node);

			for(int i = 0; i < node.ChildNodes.Count; i++)
			{
				if(XmlHelper.IsElementNode(node.ChildNodes[i]))
				{             
						
					// CreateInstance with no arguments calls the public parameterless constructor
					// and throws MissingMethodException when there is none.
					object obj = attrType.XmlItemType.InvokeMember(null, BindingFlags.CreateInstance, null, null, null);
					ItemType it = new ItemType(obj);
					((XmlItem)obj).FromNode(it,node.ChildNodes[i]);
					InnerList.Add(obj);
                }
            }
			return true;
		}

		/// <summary>
		/// A collection named "Books" with Title="A" and two items gives "&lt;Books
		/// Title=\"A\"&gt;", both items' XML and "&lt;/Books&gt;". An empty collection still writes
		/// "&lt;Books ...&gt;&lt;/Books&gt;" rather than a self-closing tag.
		/// </summary>
		public string ToXmlString()
		{
            StringBuilder sb = new StringBuilder();
            string s = GetItemAttributes(MappingTo);
						
            sb.Append(s);
            for (int i = 0; i < Count; i++)
            {
                sb.Append(((XmlItem)(InnerList[i])).ToXmlString());
            }
            sb.Append("</" + MappingTo + ">");

            return sb.ToString();
		}
		#endregion

		/// <summary>
		/// Properties come first, then fields, in reflection order. An exception from a property
		/// drops only that attribute, while one from a field propagates to the caller.
		/// </summary>
		private string GetItemAttributes(string nodeName)
		{
			PropertyInfo[] pis = InnerItemType.GetPersistentProperties();
			FieldInfo[] fis = InnerItemType.GetPersistentFields();
			
			object val;
			StringBuilder sb = new StringBuilder();
			sb.Append("<" + nodeName);
			for(int i=0;i<pis.Length;i++)
			{
                try
                {
                    // Indexers need arguments, so they are skipped here.
                    if(pis[i].GetIndexParameters().Length ==0 )
                    {
						val = InnerItemType.GetValueEx(pis[i]);
						if(val != null)
						{
							string name = InnerItemType.GetMappingName(pis[i].Name);
							// The value was already escaped by GetValueEx, so it is inserted as it
							// is.
							sb.AppendFormat(" {0}=\"{1}\"", name, val.ToString());
						}
                    }	
                }
                catch
                {}
			}

			for(int i=0;i<fis.Length;i++)
			{
                try
                {
					val = InnerItemType.GetValueEx(fis[i]);
					if(val != null)
					{
						string name = InnerItemType.GetMappingName(fis[i].Name);
						sb.AppendFormat(" {0}=\"{1}\"", name, val.ToString());
					}
                }
                catch(Exception e)
                {
					throw e;
                }
			}
			sb.Append('>');
			return sb.ToString();
		}


    }

	/// <summary>
	/// The contract has no parameterless Load; that overload exists only on XmlItemCollection.
	/// </summary>
	public interface IXmlObject
	{
		string XmlFile
		{
			get;
			set;
		}
		
		bool Load(string xmlFile);
		bool Load(string xmlFile,System.Text.Encoding encoding);
		bool FromXmlString(string sXml);
		bool FromXmlString(string sXml,string nodeName);
		bool FromAttribute(XmlNode node);
		bool FromNode(XmlNode node);
		string ToXmlString();
	}
}
