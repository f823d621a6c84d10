namespace WMDownloadService
{
  /// <summary>
  /// Values of DownloadReqInfo.Type that GetDownloadInfo dispatches on.
  /// </summary>
  public enum DownloadType
  {
    All,
    AMC,
    Fund,
    FundDeta,
    FundRetu,
    SIPRetu,
    BSEFund,
    BSESIP,
    FundAsseAllo,
    FundISIN,
    BSESTP
  }
}
