using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace WMDownloadService
{
  /// <summary>
  /// This class holds fields required to initiate download of
  /// cams, karvy and ciskb data
  /// </summary>
  [DataContract()]
  public class DownloadReqInfo
  {
    /// <summary>
    /// Serialized through the private fields behind the properties, so renaming a field does not
    /// change the wire contract.
    /// </summary>
    private DateTime navFromDate;
    private DateTime navToDate;
    /// <summary>
    /// Type and MIType are free integers with no enum, so the accepted values are set by the
    /// service.
    /// </summary>
    private int infoType;
    /// <summary>
    /// From and To are plain integers; the code sets no rule on their order or range.
    /// </summary>
    private int from;
    private int to;
    private int infoMIType;
    /// <summary>
    /// MaxID is passed as given; the shown code does not check it against From or To.
    /// </summary>
    private int maxID;

    /// <summary>
    /// This gets and sets the FromDate field value
    /// </summary>
    [DataMember]
    public DateTime NavFromDate
    {
      get { return navFromDate; }
      set { navFromDate = value; }
    }

    /// <summary>
    /// This gets and sets the ToDate field value
    /// </summary>
    [DataMember]
    public DateTime NavToDate
    {
      get { return navToDate; }
      set { navToDate = value; }
    }

    /// <summary>
    /// This gets and sets the InfoType field value
    /// </summary>
    [DataMember]
    public int Type
    {
      get { return infoType; }
      set { infoType = value; }
    }

    /// <summary>
    /// This gets and sets the From field value
    /// </summary>
    [DataMember]
    public int From
    {
      get { return from; }
      set { from = value; }
    }

    /// <summary>
    /// This gets and sets the To field value
    /// </summary>
    [DataMember]
    public int To
    {
      get { return to; }
      set { to = value; }
    }
    /// <summary>
    /// This gets and sets the MIType field value
    /// </summary>
    [DataMember]
    public int MIType
    {
      get { return infoMIType; }
      set { infoMIType = value; }
    }

    /// <summary>
    /// This gets and sets the MaxID field value
    /// </summary>
    [DataMember]
    public int MaxID
    {
      get { return maxID; }
      set { maxID = value; }
    }
  }
}
