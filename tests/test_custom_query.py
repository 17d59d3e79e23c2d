import html
import uuid

import requests

from helper import BASE, Page, db, signed_in

DECLARE = '@t varchar(1), @l varchar(20)'
QUERY = 'select user_loginId Login, user_type Type from tbl_master_user where user_type=@t and user_loginId like @l'


def page(login='admin'):
    return Page(signed_in(login), '/Admin/DB/CustomQuery.aspx')


def saved(p, declare=DECLARE, query=QUERY):
    """Saves the query under a new name and chooses it, as the list does; its id."""
    name = 'Q' + uuid.uuid4().hex[:8]
    props = p.callback('CbpCustomQuery', 'QuerySaveAs~' + name, MemoDeclareQuery=declare, MemoQuery=query)['props']
    assert props['cpSaveAsResult'] == name + ' Query Added Successfully.'
    id = db("select CustomQuery_ID from Master_CustomQuery where CustomQuery_ShortName='%s'" % name)[0][0]
    assert '>%s</option>' % name in p.callback('CbpCustomQuery', 'QueryBindList~')['html']
    result = p.callback('CbpCustomQuery', 'QueryList~' + id, lstQuery=id, hdnQueryListId=id)
    assert result['props']['cpQueryShortName'] == name and 'from tbl_master_user where' in result['html']
    p.fields['hdn_QueryShortName'] = name
    return id


def test_add_value_section_is_for_admins_only():
    assert 'id="divAddValue"' in page().html
    assert 'id="divAddValue"' not in page('user').html
    signed_out = requests.get(BASE + '/Admin/DB/CustomQuery.aspx')
    assert signed_out.status_code == 200 and '<script>SignOff();</script>' in signed_out.text


def test_save_update_and_remove_a_query():
    p = page()
    id = saved(p)
    name = p.fields['hdn_QueryShortName']
    taken = p.callback('CbpCustomQuery', 'QuerySaveAs~' + name)['props']
    assert taken['cpQueryExist'] == 'Query Already Exist.' and taken['cpSaveAsResult'] is None
    assert p.callback('CbpCustomQuery', 'QueryUpdateAs~' + name, MemoQuery="select 'x''s' X")['props']['cpUpdateAsResult']
    assert db("select CustomQuery_Query from Master_CustomQuery where CustomQuery_ID=" + id) == [["select 'x''s' X"]]
    assert p.callback('CbpCustomQuery', 'QueryRemove~' + id)['props']['cpRemoveAsResult'] == ' Query Removed Successfully.'
    assert db("select count(*) from Master_CustomQuery where CustomQuery_ID=" + id) == [['0']]


def test_execute_checks_the_declare_part():
    p = page()
    saved(p)
    assert p.callback('CbpCustomQuery', 'QueryExecute~PDF')['props']['cpShowExecPop'] == 'ST#PDF'
    assert p.callback('CbpCustomQuery', 'QueryExecute~CSV', MemoDeclareQuery='')['props']['cpShowExecPop'] == 'FF#CSV'
    assert p.callback('CbpCustomQuery', 'QueryExecute~CSV', MemoDeclareQuery='t int')['props']['cpShowExecPop'] == 'SF#CSV'


def test_run_with_values_exports_csv_excel_and_pdf():
    p = page()
    saved(p)
    p.fields['hdn_ExecutedParamValue'] = "@t='A'^@l='adm%'"
    assert p.callback('CbpCustomQuery', 'ParameterList~Old~CSV')['props']['cpQueryExecuteInsUp'] == 'T#CSV'
    assert p.callback('CbpCustomQuery', 'QueryExecute~CSV')['props']['cpSetCustomQueryValue'] == "@t='A'^@l='adm%'"
    csv = p.postback('', btnCSVExport='')
    assert 'attachment' in csv.headers['Content-Disposition'] and csv.content.decode('utf-8-sig') == 'Login,Type\r\nadmin,A\r\n'
    excel = html.unescape(p.postback('', btnExcelExport='').text)
    for text in ('Query Executed By Asha  Admin[admin]', "Report Search By @t='A' and @l='adm%'", '>admin<', '* * *  End * * *'):
        assert text in excel
    assert '>user<' not in excel
    assert p.postback('', btnPDFExport='').content.startswith(b'%PDF')


def test_run_without_declare_no_rows_and_errors():
    p = page()
    saved(p, '', "select user_loginId from tbl_master_user where user_loginId='admin'")
    assert p.postback('', btnCSVExport='', hdn_ExecutedParamValue='WithoutDeclare').content.decode('utf-8-sig') == 'user_loginId\r\nadmin\r\n'
    p.fields['MemoQuery'] = "select * from tbl_master_user where user_loginId='nobody'"
    assert "alert('No Record Found.')" in p.postback('', btnExcelExport='', hdn_ExecutedParamValue='WithoutDeclare').text
    p.fields['MemoQuery'] = "delete from tbl_master_user"
    assert 'command denied' in p.postback('', btnExcelExport='', hdn_ExecutedParamValue='WithoutDeclare').text


def test_parameter_values_are_added_listed_found_and_deleted():
    p = page()
    id = saved(p)
    word = uuid.uuid4().hex[:8]
    assert p.callback('CbpCustomQuery', 'AddValues~Admins %s~A~@t~@t~x' % word)['props']['cpAddValues'] == 'T~@t~x'
    assert p.callback('CbpCustomQuery', 'AddValues~Admins %s~A~@t~@t~x' % word)['props']['cpAddValues'] == 'E'
    assert 'Admins ' + word in p.callback('grid', 'BindValues~')['html']
    query = p.callback('CbpCustomQuery', 'BindAjaxParam~@t')['props']['cpAjaxQuery']
    assert query.startswith('FindValues@Master_CustomQueryDetail $')
    found = p.session.get(BASE + '/FindValues.axd', params={'query': query[11:], 'letter': word}).text
    assert found == 'Admins %s\tA\n' % word
    assert requests.get(BASE + '/FindValues.axd', params={'query': query[11:], 'letter': ''}).status_code == 403
    detail = db("select CustomQueryDetail_Id from Master_CustomQueryDetail where CustomQueryDetail_CustomQueryID=" + id)[0][0]
    assert 'Admins ' + word not in p.callback('grid', 'dx:delete:' + detail)['html']
    assert db("select count(*) from Master_CustomQueryDetail where CustomQueryDetail_Id=" + detail) == [['0']]
