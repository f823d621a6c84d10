/*
 * Request for GetSensexInfo that carries no fields beyond BaseInfo.
 */
using System.ServiceModel; 

namespace WMDownloadService
{
  public class SensexInputInfo : BaseInfo
  {
   
  }
}
