/*
 * Reply for GetNav and GetMINav, carrying Nav detail strings, a total count and a current page
 * with the inherited status fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace WMDownloadService
{
  [DataContract]
  public class NavRespInfo : BaseRespInfo
  {
    [DataMember]
    public List<string> NavDetails { get; set; }
    [DataMember]
    public int TotalCount { get; set; }

    [DataMember]
    public int currentPage { get; set; }
  }
}
