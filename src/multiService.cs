/*
 * Fetches one page of a city's events from the server's EventList endpoint, with an optional
 * category filter, and maps each returned entry to a TableItem. A single GET request is made and
 * the whole body is read before parsing, so the caller gets either the full list or an exception.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using SQLite;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Android.Widget;
using Org.Apache.Http.Client;
using Newtonsoft.Json;
using Android.Util;
using System.IO;
using Org.Json;

namespace cyvelin
{
    public class multiService
    {
        public async Task<List<TableItem>> FetchEventListAsync(int CityId,int page,int Eventcat)
        {
            HttpWebRequest request;
            // A category id of zero or less means no filter, and CatId is left out of the query.
            // For example, Eventcat -1 with CityId 5 and page 0 gives EventList?CityId=5&page=0.
            if (Eventcat > 0)
            {
                request = (HttpWebRequest)WebRequest.Create(new System.Uri(new FromWhere().DomainConnect() + "MobileApp/EventList?CityId=" + CityId + "&CatId=" + Eventcat + "&page=" + page));
            }else{
                request = (HttpWebRequest)WebRequest.Create(new System.Uri(new FromWhere().DomainConnect() + "MobileApp/EventList?CityId=" + CityId + "&page=" + page));
            }
            request.ContentType = "application/json";
            request.Method = "GET";
            using (WebResponse response = await request.GetResponseAsync())
            {
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    var content = reader.ReadToEnd();
                    // The body is parsed twice. The first pass yields a token whose text is parsed
                    // again as the list, so a body holding the list directly or a JSON string
                    // wrapping it both deserialize.
                    var serie = JsonConvert.DeserializeObject<List<EventListItemModel>>(JsonConvert.DeserializeObject(content).ToString());
                    List<TableItem> itemlist = new List<TableItem>();
                    foreach (var item in serie)
                    {
                        // EventDateTime is passed on as its ToString() text, so the TableItem
                        // receives a string rather than the original value.
                        itemlist.Add(new TableItem(item.DetailId, item.Name, item.EventDateTime.ToString(), item.Image));
                        
                    }
                    return itemlist;
                }
            }
        }

    }
}
