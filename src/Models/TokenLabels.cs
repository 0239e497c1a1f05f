/*
 * Holds four public string lists, each named for a token version and starting empty.
 */
using System.Collections.Generic;

namespace fisca.Models
{
    public class TokenLabels
    {
        public List<string> tokenv1 = new List<string>();
        public List<string> tokenv2 = new List<string>();
        public List<string> tokenv3 = new List<string>();
        public List<string> tokenv4 = new List<string>();
    }
}
