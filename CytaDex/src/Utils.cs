/*
 * An empty class with only a parameterless constructor.
 */
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;


namespace CytaDex
{
    public class Utils
    {
        


        public Utils()
        {
          
        }


    }
}
