// Stand-in for Prime31's P31.IAP namespace: the code only has `using P31.IAP`, so one placeholder type.
namespace P31.IAP {
	public class Placeholder {
	}
}
