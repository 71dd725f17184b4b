/*
 * Manages configuration rows keyed by BName, with their text in BValues and an optional BGroup,
 * alongside ordinary Id-based paging, saving and deleting. Reads query the context taken from the
 * unit of work, while Id-based writes are queued on its repository and saved by Commit. The keyed
 * helpers read one value, build a JObject of name/value pairs from a name list or a group, or
 * insert-or-update rows by name from a JSON object or a single pair.
 */
using Chris.FrameCore.Models;
using DBData;
using Newtonsoft.Json.Linq;
using NLog;
using PriroLin.BaseApplication.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriroLin.BaseApplication.Config
{


    public class ConfigService : IConfigService, IService
    {
        private readonly BaseContext Context;
        private readonly IUnitOfWork<BaseContext> uow;
        private readonly Logger log = LogManager.GetCurrentClassLogger();

        public ConfigService(IUnitOfWork<BaseContext> _uow)
        {
            uow = _uow;
            Context = _uow.GetDbContext();
        }

        public IQueryable<ConfigEntity> Find()
        {
            return uow.Repository<ConfigEntity>().FindAll();//基本类型时的查询，直接用FindAll()，复杂条件用Find();
        }

        public ConfigEntity GetEntity(int Id)
        {
            // Returns null when no row has this Id.
            return Context.ConfigEntity.Where(t=>t.Id == Id).FirstOrDefault();
        }

        public QuaryResult GetPaginaList(Pagination pagination)
        {
            //不需要写规则时，定义queryable 对应实体类，然后再x中赋值，对应表的名称，默认为true
            var queryable = Context.ConfigEntity.Where(x => true);//得到查询语句
            // Counted before Skip/Take so Count is the full total; Page 2 with Rows 20 returns the
            // 21st to 40th rows ordered by Id.
            var count = queryable.Count();
            queryable = queryable.OrderBy(t => t.Id).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);//这行查询之后的语句
            QuaryResult result = new QuaryResult()
            {
                Count = count,
                Data = queryable.ToList(),
                Code = 0,//不写这个会默认返回一个0,0表示成功，-1为失败
            };
            return result;
        }

        public int SaveForm(ConfigEntity entity)
        {
            try
            {
                // Id 0 means a new row to insert, any other Id an update. Exceptions are logged
                // and reported as 0.
                if (entity.Id == 0)
                {
                    uow.Repository<ConfigEntity>().Insert(entity);
                }
                else
                {
                    uow.Repository<ConfigEntity>().Update(entity);
                }
                return uow.Commit();
            }
            catch (Exception ex)
            {
                log.Error(ex, ex.Message);
                return 0;
            }
        }

        public int SaveFormRange(List<ConfigEntity> list)
        {
            foreach (var entity in list)
            {
                // Same Id rule as SaveForm, with every row saved by one Commit and no exception
                // handling.
                if (entity.Id == 0)
                {
                    uow.Repository<ConfigEntity>().Insert(entity);
                }
                else
                {
                    uow.Repository<ConfigEntity>().Update(entity);
                }
            }
            return uow.Commit();
        }

        public int Remove(int keyValue)
        {
            uow.Repository<ConfigEntity>().Delete(keyValue);
            // Persisted by the repository's SaveChanges rather than uow.Commit.
            return uow.Repository<ConfigEntity>().SaveChanges();
        }

        public int RemoveRange(List<int> ids)
        {
            foreach (var id in ids)
            {
                // All deletes are queued first, then one Commit saves them together.
                uow.Repository<ConfigEntity>().Delete(id);
            }
            return uow.Commit();
        }

        public int RemoveRange(List<ConfigEntity> ids)
        {
            foreach (var entity in ids)
            {
                uow.Repository<ConfigEntity>().Delete(entity);
            }
            return uow.Commit();
        }
        #region 自定义以后做成可自定义方法

        /// <summary>
        /// 根据Key获取配置表Value
        /// </summary>
        public string GetValue(string key)
        {
            // The null-conditional access yields null when no row has this BName.
            return Context.ConfigEntity.Where(t => t.BName == key).FirstOrDefault()?.BValues;
        }

        /// <summary>
        /// 动态保存
        /// </summary>
        public int DynamicSave(string strJson, string groupKey = "")
        {
            // Null or empty input returns 0 without touching the database.
            if (string.IsNullOrEmpty(strJson)) return 0;
            var jObject = DBData.Json.Json.ToJObject(strJson);//将strJson转换为JObject对象

            var addedEntities = new List<ConfigEntity>();
            var updatedEntities = new List<ConfigEntity>();
            foreach (var data in jObject)
            {
                // Each top-level property name is matched against BName. A new row gets the value,
                // CreateDate and groupKey, and an existing row gets the value and ModifyDate but
                // keeps its group. Values are stored with ToString, so {"Port":80} stores "80" and
                // a nested object is stored as its JSON text.
                var keystr = data.Key;
                //判断是否存在Key 存在即更新 不存在即新增
                var entity = Context.ConfigEntity.Where(t => t.BName == keystr).FirstOrDefault();
                if (entity == null)
                {
                    entity = new ConfigEntity()
                    {
                        BName = data.Key,
                        BValues = data.Value.ToString(),
                        CreateDate = DateTime.Now,
                        BGroup = groupKey
                    };
                    addedEntities.Add(entity);
                    Context.ConfigEntity.AddRange(addedEntities);
                }
                else
                {
                    entity.BValues = data.Value.ToString();
                    entity.ModifyDate = DateTime.Now;
                    updatedEntities.Add(entity);
                    Context.ConfigEntity.UpdateRange(updatedEntities);
                }
            }

            // Additions and updates from the whole loop are saved by this single Commit.
            return uow.Commit();
        }

        /// <summary>
        /// 根据List查找对应的实体类，并转换为JObject
        /// </summary>
        /// <param name="list">BName列表</param>
        public JObject FindComEntity(List<string> list)
        {
            // The Contains call filters rows by BName, so requested names with no row are simply
            // absent from the result; JObject.Add throws if two rows share a BName.
            var entities = Context.ConfigEntity.Where(t => list.Contains(t.BName)).ToList();
            var jObject = new JObject();

            foreach (var entity in entities)
            {
                jObject.Add(entity.BName, entity.BValues);
            }

            return jObject;
        }

        /// <summary>
        /// 获取分组实体
        /// </summary>
        public JObject FindGroup(string groupKey)
        {
            // Same shape as FindComEntity but filtered by BGroup, so an empty groupKey returns
            // rows saved with the default group.
            var entities = Context.ConfigEntity.Where(t => t.BGroup == groupKey).ToList();
            var jObject = new JObject();
         
            foreach (var entity in entities)
            {
                jObject.Add(entity.BName, entity.BValues);
            }
            return jObject;
        }

        public int Save(string key, string Value, string groupKey = "")
        {
            // An existing row only has its value replaced and keeps its group, while a new row
            // takes groupKey. No date is stamped, and the change is saved with Context.SaveChanges
            // rather than uow.Commit.
            var entity = Context.ConfigEntity.Where(t => t.BName == key).FirstOrDefault();
            if (entity != null)
            {
                entity.BValues = Value;
                Context.ConfigEntity.Update(entity);
            }
            else
            {
                entity = new ConfigEntity();
                entity.BGroup = groupKey;
                entity.BName = key;
                entity.BValues = Value;
                Context.ConfigEntity.Add(entity);
            }
            return Context.SaveChanges();
        }


        #endregion
    }
}
