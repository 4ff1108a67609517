namespace Dalronia.Packaging
{
  internal enum ResultCode
  {
    Success, Warning, Error,
    // The package's load modes, as Package.Open's callers pass them: a plain load, and one whose
    // parts' styles cascade.
    Default = Success, OK = Success, Cascade = 3
  }
}
