/*
 * WCF contract for the service's operations. Each operation except ClearFiles takes a request
 * contract, and each except ClearFiles returns a BaseRespInfo subclass. ClearFiles takes nothing
 * and returns a bool.
 */
using System.ServiceModel;

namespace WMDownloadService
{
  [ServiceContract]
  public interface IDownloadData
  {
    [OperationContract]
    DownloadRespInfo GetDownloadInfo(DownloadReqInfo downloadReqInfo);

    [OperationContract]
    RespFileInfo GetDownloadFile(ReqFileInfo respFileInfo);

    [OperationContract]
    bool ClearFiles();

    [OperationContract]
    NavRespInfo GetNav(NavReqInfo NavReqInfo);
    [OperationContract]
    NavRespInfo GetMINav(NavReqInfo NavReqInfo);

    /// <summary>
    /// Shares its request and response types with GetDownloadInfo.
    /// </summary>
    [OperationContract]
    DownloadRespInfo GetMIDownloadInfo(DownloadReqInfo downloadReqInfo);
    [OperationContract]
    SensexOutputInfo GetSensexInfo(SensexInputInfo sensexInputInfo);

  }
}
