/*
 * Reply returned by GetDownloadInfo and GetMIDownloadInfo, adding a file name and a total count to
 * the inherited error and status fields.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace WMDownloadService
{
  [DataContract()]
  public class DownloadRespInfo : BaseRespInfo
  {
    private String fileName;
    private int totalCount;
    
    [DataMember]
    public String FileName
    {
      get { return fileName; }
      set { fileName = value; }
    }

    [DataMember]
    public Int32 TotalCount
    {
      get { return totalCount; }
      set { totalCount = value; }
    }
  }
}
