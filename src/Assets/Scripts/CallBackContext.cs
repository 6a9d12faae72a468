internal class CallBackContext
{
}
