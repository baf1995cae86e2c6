// The Delphi client's part: `Example.exe <host> <port> <user> <statement>`.
namespace Example
{
    using System;
    using KBpPcevaBD;

    public static class Program
    {
        public static int Main(string[] args)
        {
            // The finally below disposes the component on every path out of Main, including the
            // exception thrown when fewer than four arguments are given.
            KBpPceva componente = new KBpPceva();
            try
            {
                object datos;
                string error;
                componente.Set_Appserver(args[0], args[1]);
                // The || short-circuits, so the statement runs only after a successful login. Both
                // calls signal failure with a nonzero return and write the same error variable, so
                // the message printed comes from whichever call failed.
                if (componente.ProgramLogin(new object[] { args[2], "" }, out datos, out error) != 0
                    || componente.EjecutarSQL(new object[] { args[3] }, out datos, out error) != 0)
                {
                    Console.WriteLine("Error: " + error);
                    return 1;
                }
                // datos is an object array with one object array per row, and each row prints as
                // tab-separated values.
                foreach (object[] fila in (object[]) datos)
                {
                    Console.WriteLine(string.Join("\t", fila));
                }
                return 0;
            }
            finally
            {
                componente.Dispose();
            }
        }
    }
}
