// Stand-in for the JCA provider com.rennefen.crypto.jca.provider.Comita (outside code that can't be had): the
// provider CSCPClient creates before it connects. The CSCP stand-in moves files unencrypted, so the provider
// registers no algorithms.
namespace com.rennefen.crypto.jca.provider.Comita
{
	public class Comita : java.security.Provider
	{
		public Comita() : base("Comita", 1.0, "Comita JCA provider (stand-in)")
		{
		}
	}
}
