using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Скрипт для работы с файлами настроек
/// </summary>
public class IniUniFiles : MonoBehaviour
{
    /// <summary>
    /// Структура, хранящая имя и параметры
    /// </summary>
    [Serializable]
    public class Section
    {
        public string Name; //Имя
        public List<Parameter> _Parameter; //Массив параметров
    }

    /// <summary>
    /// Параметр
    /// </summary>
    [Serializable]
    public class Parameter
    {
        public string Key; //Имя параметра
        public string Param; //Значение параметра
    }

    public List<Section> _SectionList = new List<Section>(); //Тут хранится структура файла настроек
    public string _FilePath = String.Empty; //Тут хранится имя и путь к файлу

    /// <summary>
    /// Метод считывания файла
    /// </summary>
    /// <param name="Path">Путь и имя файла</param>
    /// <returns></returns>
    public bool ReadFile(string Path){


        // A missing file is created empty, so reading always succeeds and the method always
        // returns true.
        if(File.Exists(Path) == false){ //если файл не существует то создаём
            File.Create(Path).Close();
        }

        _FilePath = Path;
        // Sections are appended to _SectionList without clearing it, so reading twice duplicates
        // every section.
        string[] listLines = File.ReadAllLines(Path); //Считываем все строки из файла
        

        // Lines before the first section header, and headers whose last character is not ']' (such
        // as trailing spaces), are ignored.
        for(int i = 0; i < listLines.Length; i++){ //Идем по всему листу

            if(listLines[i].Length > 0 && listLines[i][0] == '[' && listLines[i][listLines[i].Length-1] == ']'){ //Если это название секции то читаем секцию далее

                // Trim strips every leading and trailing bracket, so "[[a]]" becomes "a".
                string nameSection = listLines[i].Trim('[', ']'); //Сохраняем имя секции

                List<Parameter> parameters = new List<Parameter>(); //Массив для хранения параметров

                // Inner lines are scanned again by the outer loop, but only lines that are headers
                // start a new section.
                for(int j = i + 1; j < listLines.Length; j++){ //Идем по всему массиву внутрь секции

                    if(listLines[j].Length > 0 && listLines[j][0] == '[' && listLines[j][listLines[j].Length-1] == ']'){
                        break; //Если вдруг это новая секция то выходим из цикла
                    }

                    if(listLines[j].Length > 0){ //Если длина строки больше нуля то работаем со строкой
                        string line = listLines[j];
                        // Split on the first '=' only, so in "k=a=b" the value is "a=b".
                        string[] args = line.Split(new[] { '=' }, 2);

                        // Lines without '=' are dropped here and will not be written back by
                        // SaveFile.
                        if(args.Length > 1)   //Параметра в строке может не быть
                        {
                            // Only spaces are trimmed; tabs and a trailing carriage return stay in
                            // the key or value.
                            string key = args[0].Trim(' '); //Сохраняем имя параметра в строку Key
                            string param = args[1].Trim(' '); //Сохраняем значение параметра в строку Param
                            
                            parameters.Add(new IniUniFiles.Parameter{Key = key, Param = param}); //Добавляем в список
                        }
                    }
                }

                _SectionList.Add(new IniUniFiles.Section{Name = nameSection, _Parameter = parameters}); //Добавляем параметры в структуру
            }
        }
       

        return true;
    }
	
    /// <summary>
    /// Получить параметр в формате string
    /// </summary>
    /// <param name="_section"></param>
    /// <param name="_key"></param>
    /// <param name="_default"></param>
    /// <returns></returns>
    public string GetString(string _section, string _key, string _default){
        // Lookup is ordinal and case-sensitive; with duplicate sections or keys only the first
        // match is used.
        foreach (IniUniFiles.Section section in _SectionList) //Идем по секциям
        {         
            if(section.Name.CompareTo (_section)==0){

                foreach (IniUniFiles.Parameter parameter in section._Parameter) //Идем по параметрам
                {
                    if(parameter.Key.CompareTo (_key)==0){
                        return parameter.Param; //Возвращаем если нашли ключ и параметр к нему
                    }
                }

                //Добавляем параметр в массив
                section._Parameter.Add(new IniUniFiles.Parameter{Key = _key, Param = _default});
                return _default;
            }
        }

        //Если не нашли секцию то добавляем в конец новую секцию с параметром
        _SectionList.Add(new IniUniFiles.Section{Name = _section, _Parameter = new List<Parameter>{new Parameter{Key = _key, Param = _default}}});
        return _default;
    }

    /// <summary>
    /// Получить параметр в формате bool
    /// </summary>
    /// <param name="_section"></param>
    /// <param name="_key"></param>
    /// <param name="_default"></param>
    /// <returns></returns>
    public bool GetBool(string _section, string _key, bool _default){
        bool outBool;
        // The stored default is written as "True" or "False", which bool.TryParse reads back.
        string outText = GetString(_section, _key, _default.ToString());
        
        if(bool.TryParse(outText, out outBool)){
            return outBool;
        }

        return _default;
    }

    /// <summary>
    /// Получить параметр в формате int
    /// </summary>
    /// <param name="_section"></param>
    /// <param name="_key"></param>
    /// <param name="_default"></param>
    /// <returns></returns>
    public int GetInt(string _section, string _key, int _default){
        int outValue;
        // int.TryParse uses the current culture; unparsable text returns the default and leaves
        // the bad text in place.
        string outText = GetString(_section, _key, _default.ToString());

        if(int.TryParse(outText, out outValue)){
            return outValue;
        }
        return _default;
    }

    /// <summary>
    /// Получить параметр в формате float
    /// </summary>
    /// <param name="_section"></param>
    /// <param name="_key"></param>
    /// <param name="_default"></param>
    /// <returns></returns>
    public float GetFloat(string _section, string _key, float _default){
        float outValue;
        // The text is parsed as ru-RU with a comma separator; a dot, as the default and the stored
        // values are written on a culture using '.', is read as that comma.
        string outText = GetString(_section, _key, _default.ToString()).Replace('.', ',');

        //                                                                  Русская система исчисления      
        if(float.TryParse(outText, System.Globalization.NumberStyles.Float, new System.Globalization.CultureInfo("ru-RU"), out outValue)){
            return outValue;
        } 
        return _default;
    }

    /// <summary>
    /// Установить строковый параметр
    /// </summary>
    /// <param name="_section"></param>
    /// <param name="_key"></param>
    /// <param name="_param"></param>
    public void SetString(string _section, string _key, string _param){
        // Same matching as GetString: the first matching key is replaced, and a missing section or
        // key is appended at the end.
        foreach (IniUniFiles.Section section in _SectionList) //Идем по секциям
        {         
            if(section.Name.CompareTo (_section)==0){

                foreach (IniUniFiles.Parameter parameter in section._Parameter) //Идем по параметрам
                {
                    if(parameter.Key.CompareTo (_key)==0){
                        parameter.Param = _param; //Заменяем при схождении ключа
                        return;
                    }
                }

                //Добавляем параметр в секцию
                section._Parameter.Add(new IniUniFiles.Parameter{Key = _key, Param = _param});
                return;
            }
        }

        //Добавляем новый параметр в конец структуры
        _SectionList.Add(new IniUniFiles.Section{Name = _section, _Parameter = new List<Parameter>{new Parameter{Key = _key, Param = _param}}});
    }

    /// <summary>
    /// Сохранить файл по имени
    /// </summary>
    /// <param name="Path"></param>
    public void SaveFile(string Path)
    {
        // File.Create truncates the file first, so an exception while building or writing leaves
        // it empty or partial.
        FileStream myFile = File.Create(Path); //создаём или перезаписываем файл
        string FileText=string.Empty;
        foreach (IniUniFiles.Section section in _SectionList) //Идем по секциям
        {            
            // Output contains only headers and key=value lines, in list order; blank lines and
            // comment lines from the read file are not kept.
            FileText += "[" + section.Name + "]" + Environment.NewLine;

            foreach (IniUniFiles.Parameter parameter in section._Parameter) //Идем по параметрам
            {         
                FileText += parameter.Key + "=" + parameter.Param + Environment.NewLine;
            }
        }

        // Encoding.GetBytes emits no byte order mark.
        byte[] infoTest = Encoding.UTF8.GetBytes(FileText);
        myFile.Write(infoTest, 0, infoTest.Length);
        myFile.Close();
    }

    /// <summary>
    /// Сохранить в файл
    /// </summary>
    public void SaveFile()
    {
        // Uses the path saved by the last ReadFile; with no read before, _FilePath is empty and
        // File.Create throws.
        FileStream myFile = File.Create(_FilePath); //создаём или перезаписываем файл
        string FileText=string.Empty;
        foreach (IniUniFiles.Section section in _SectionList) //Идем по секциям
        {            
            FileText += "[" + section.Name + "]" + Environment.NewLine;

            foreach (IniUniFiles.Parameter parameter in section._Parameter) //Идем по параметрам
            {         
                FileText += parameter.Key + "=" + parameter.Param + Environment.NewLine;
            }
        }

        byte[] infoTest = Encoding.UTF8.GetBytes(FileText);
        myFile.Write(infoTest, 0, infoTest.Length);
        myFile.Close();
    }

}
