namespace PelriTia
{
  /// <summary>How a node of the modified report differs from its match in the original.</summary>
  public enum XMLNodeMismatchType
  {
    Undefined,
    ChangedContent,
    ChangedHierarchy,
    ChangedOrder,
    MissingElement,
    MissingFile,
    NewCreated,
    OriginalDeleted
  }

  public enum RegistrationStateType
  {
    Unknown,
    NeverBeforeRun,
    TrialInProgress,
    TrialExpired,
    FullActive,
    FullExpired,
    FullExpiredButActiveVersion
  }

  public enum RegistrationLicenseType
  {
    Unknown,
    None,
    Trial,
    Full
  }

  /// <summary>The text columns of a TopCallStats.log line whose distinct values group the lines.</summary>
  public enum TCSUniqueValuesKey
  {
    Timestamp,
    Operation,
    Target,
    TargetRemapped,
    ClientName,
    ClientUser,
    ClientMachine,
    ClientIP
  }

  /// <summary>The numeric columns of a TopCallStats.log line that are summed per group.</summary>
  public enum TCSSumKey
  {
    NetworkBytesIn,
    NetworkBytesOut,
    TimeIO,
    TimeWait,
    TimeElapsed,
    TotalElapsed
  }

  /// <summary>The groups of calculation functions that the user asks to have flagged.</summary>
  public enum PrefKey
  {
    UserDefined1,
    UserDefined2,
    GetScriptResult,
    GetScriptParameter,
    ExecuteSQL,
    Evaluate
  }

  /// <summary>Whether a line of a step diff was added to or taken from the original.</summary>
  public enum AlignmentDiffChangeType
  {
    Insertion,
    Deletion
  }
}
