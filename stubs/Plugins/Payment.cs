// Stand-in for the billing service (not its code): nothing can be bought here, so every user is
// unpaid. Only a test's own call may change that.
public static class Payment
{
    public static bool IsVIPUser { get; internal set; }
}
