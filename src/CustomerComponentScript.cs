using System.Xml;

/// <summary>
/// 数据生成函数
/// </summary>
public delegate DatabaseEntry DatabaseEntryFactoryDelegate(XmlReader reader);
