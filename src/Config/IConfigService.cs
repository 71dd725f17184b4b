/*
 * Declares config entries keyed by int id, with paging, saves and removes, and value access by
 * key.
 */
using Chris.FrameCore.Models;
using Newtonsoft.Json.Linq;
using PriroLin.BaseApplication.Entity;
using System.Collections.Generic;
using System.Linq;

namespace PriroLin.BaseApplication.Config
{
    public interface IConfigService
    {
        IQueryable<ConfigEntity> Find();
        ConfigEntity GetEntity(int Id);
        QuaryResult GetPaginaList(Pagination pagination);
        int SaveForm(ConfigEntity entity);
        int SaveFormRange(List<ConfigEntity> list);
        int Remove(int keyValue);
        int RemoveRange(List<int> ids);
        int RemoveRange(List<ConfigEntity> ids);
        string GetValue(string key);
        /// <summary>
        /// Takes a JSON object of key and value pairs; the group key defaults to empty, and
        /// FindGroup reads a group back as a JObject.
        /// </summary>
        int DynamicSave(string strJson, string groupKey = "");
        JObject FindComEntity(List<string> list);
        JObject FindGroup(string groupKey);
        int Save(string key, string Value, string groupKey = "");
    }
}
