// The example host: plays the phone's platform for ValroNia in a terminal. Commands come from standard input, one per line:
// show | tap TEXT | enter LABEL TEXT | pick LABEL OPTION | sign | photo FILE | back | quit   (quote a LABEL that has spaces)
using System;

namespace ValroNia.Example
{
    public static class Program
    {
        public static void Main()
        {
            using var phone = new Phone();
            Console.WriteLine(phone.Show());
            for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            {
                if (line.Trim() == "") continue;
                Console.WriteLine("> " + line);
                Console.WriteLine(phone.Run(line));
            }
        }
    }
}
